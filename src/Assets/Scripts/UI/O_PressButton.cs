/*
 * Forwards pointer down, up and exit events on this UI element to three inspector-assigned
 * UnityEvents; the null checks skip any that are unassigned.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class O_PressButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public UnityEvent pointerExit;
    public UnityEvent pointerDown;
    public UnityEvent pointerUp;
    public void OnPointerDown(PointerEventData param)
    {
        if (pointerDown != null)
        {
            pointerDown.Invoke();
        }
    }
    public void OnPointerUp(PointerEventData param)
    {
        if (pointerUp != null)
        {
            pointerUp.Invoke();
        }
    }
    public void OnPointerExit(PointerEventData param)
    {
        if (pointerExit != null)
        {
            pointerExit.Invoke();
        }
    }
}
