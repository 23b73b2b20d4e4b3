/*
 * Closes a panel when the left mouse button is released outside it; pointer enter and exit events
 * keep IsOnMouse up to date, and the two empty handlers only satisfy their interfaces.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickHideUI : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    bool IsOnMouse = false;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonUp(0) && !IsOnMouse)
        {
            this.gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        // Cleared on disable so a reopened panel does not start out believing the pointer is over
        // it.
        IsOnMouse = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        IsOnMouse = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        IsOnMouse = false;
    }
}
