/*
 * Moves this object's RectTransform by the pointer's drag delta on each drag event; drags do
 * nothing until Init has cached the RectTransform.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 可拖动的 UI（如箭头的控制点）
/// </summary>
public class DragUI : MonoBehaviour, IDragHandler
{
    RectTransform rect;

    public void Init()
    {
        rect = transform as RectTransform;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (rect)
        {
            rect.anchoredPosition += eventData.delta;
        }
    }
}
