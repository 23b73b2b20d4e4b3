/*
 * Drag selection. The constructor adds a hidden, semi-transparent, non-raycast Image under the
 * canvas. Each RefreshBox call during a drag shows and sizes that box between the start and
 * current screen points. It returns, keyed by instance id, the visible blocks whose eight
 * bounding-box corners all project inside it. The first call of a drag saves the prior selection
 * in OldSelectedBlocks, and Finish hides the box and reports whether a drag happened.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 框选：在 Creator 的 Canvas 上画选择框，返回屏幕投影完全在框内的零件
/// </summary>
public class SelectionBox
{
    public List<BlockInstance> OldSelectedBlocks = new List<BlockInstance>();
    private readonly RectTransform mRect;
    private bool mDragging;

    public SelectionBox(Transform canvas)
    {
        GameObject go = new GameObject("SelectionBox", typeof(RectTransform));
        go.transform.SetParent(canvas, false);
        Image image = go.AddComponent<Image>();
        image.color = new Color(0.3f, 0.6f, 1f, 0.25f);
        image.raycastTarget = false;
        mRect = (RectTransform)go.transform;
        mRect.anchorMin = Vector2.zero;
        mRect.anchorMax = Vector2.zero;
        mRect.pivot = Vector2.zero;
        go.SetActive(false);
    }

    public Dictionary<int, BlockInstance> RefreshBox(Vector3 current, Vector3 start)
    {
        Creator creator = Creator.Instance;
        if (!mDragging)
            OldSelectedBlocks = creator.SelectedBlocks.Values.ToList();
        mDragging = true;

        // Corner order does not matter: a drag from (300,200) back to (100,50) gives min (100,50),
        // max (300,200) and a 200 by 150 box.
        Vector2 min = new Vector2(Mathf.Min(current.x, start.x), Mathf.Min(current.y, start.y));
        Vector2 max = new Vector2(Mathf.Max(current.x, start.x), Mathf.Max(current.y, start.y));
        mRect.gameObject.SetActive(true);
        mRect.anchoredPosition = min;
        mRect.sizeDelta = max - min;

        Dictionary<int, BlockInstance> result = new Dictionary<int, BlockInstance>();
        foreach (BlockInstance block in creator.Blocks.Values)
        {
            if (block.Visible && Inside(block.AABB, min, max))
                result[block.InstanceID] = block;
        }
        return result;
    }

    public bool Finish()
    {
        bool dragged = mDragging;
        mDragging = false;
        mRect.gameObject.SetActive(false);
        return dragged;
    }

    private static bool Inside(Bounds bounds, Vector2 min, Vector2 max)
    {
        Vector3 c = bounds.center, e = bounds.extents;
        for (int i = 0; i < 8; i++)
        {
            // Bits 0, 1 and 2 of i choose the minus or plus extent on x, y and z, so i from 0 to 7
            // visits every corner. A corner behind the camera (z not positive) also rejects the
            // block.
            Vector3 corner = c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
            Vector3 p = Camera.main.WorldToScreenPoint(corner);
            if (p.z <= 0 || p.x < min.x || p.x > max.x || p.y < min.y || p.y > max.y)
                return false;
        }
        return true;
    }
}
