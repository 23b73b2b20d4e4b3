// Stand-in for Unity's UnityEngine.RectTransform (engine not available here). Layout is not run: the values are kept and related as Unity relates them.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public enum Edge { Left, Right, Top, Bottom }

        Vector2 aMin = new Vector2(0.5f, 0.5f), aMax = new Vector2(0.5f, 0.5f), piv = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        internal override void CopyLocalFrom(Transform source)
        {
            base.CopyLocalFrom(source);
            if (source is RectTransform r)
            {
                aMin = r.aMin;
                aMax = r.aMax;
                piv = r.piv;
                sizeDelta = r.sizeDelta;
            }
        }

        public Vector2 anchorMin
        {
            get => aMin;
            set { Vector2 a = anchoredPosition; aMin = value; anchoredPosition = a; }
        }

        public Vector2 anchorMax
        {
            get => aMax;
            set { Vector2 a = anchoredPosition; aMax = value; anchoredPosition = a; }
        }

        public Vector2 pivot
        {
            get => piv;
            set { Vector2 a = anchoredPosition; piv = value; anchoredPosition = a; }
        }

        // The point of the parent's rect the pivot is placed from: the anchors interpolated by the pivot.
        Vector2 AnchorReference()
        {
            if (!(parentTransform is RectTransform p))
                return Vector2.zero;
            Rect r = p.rect;
            return new Vector2(r.x + r.width * (aMin.x + (aMax.x - aMin.x) * piv.x), r.y + r.height * (aMin.y + (aMax.y - aMin.y) * piv.y));
        }

        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 r = AnchorReference();
                return new Vector2(localPosition.x - r.x, localPosition.y - r.y);
            }
            set
            {
                Vector2 r = AnchorReference();
                localPosition = new Vector3(value.x + r.x, value.y + r.y, localPosition.z);
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 ps = parentTransform is RectTransform p ? p.rect.size : Vector2.zero;
                float w = (aMax.x - aMin.x) * ps.x + sizeDelta.x, h = (aMax.y - aMin.y) * ps.y + sizeDelta.y;
                return new Rect(-piv.x * w, -piv.y * h, w, h);
            }
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool vertical = edge == Edge.Top || edge == Edge.Bottom, end = edge == Edge.Top || edge == Edge.Right;
            float anchor = end ? 1f : 0f, p = vertical ? piv.y : piv.x;
            float pos = end ? -inset - size * (1f - p) : inset + size * p;
            Vector2 a = anchoredPosition;
            if (vertical)
            {
                aMin.y = aMax.y = anchor;
                sizeDelta = new Vector2(sizeDelta.x, size);
                a.y = pos;
            }
            else
            {
                aMin.x = aMax.x = anchor;
                sizeDelta = new Vector2(size, sizeDelta.y);
                a.x = pos;
            }
            anchoredPosition = a;
        }
    }
}
