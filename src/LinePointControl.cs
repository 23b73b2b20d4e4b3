/*
 * Forwards each UI drag on a handle to its Arrow so the line follows it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LinePointControl : MonoBehaviour, IDragHandler
{
    public Arrow Arrow;
    public void OnDrag(PointerEventData eventData)
    {
        Arrow.UpdateArrow();
    }
    private void OnMouseDrag()
    {
    }
}
