// Stand-in for Unity's UnityEngine.UI.ScrollRect: keeps its parts; nothing is laid out or scrolled.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public Scrollbar verticalScrollbar;

        public virtual void OnScroll(PointerEventData data)
        {
        }
    }
}
