/*
 * Relays the five EventSystem pointer callbacks on this object to public delegate fields, so other
 * scripts can react to enter, exit, down, up and click without implementing the handler interfaces
 * themselves. Each handler passes the event data on unchanged and does nothing when its delegate
 * is unset.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnPointer : MonoBehaviour,
        IPointerEnterHandler,
        IPointerExitHandler,
        IPointerDownHandler,
        IPointerUpHandler,
        IPointerClickHandler
{
    /// <summary>
    /// The delegates are plain fields, so callers can combine handlers with += and -= or replace
    /// them all with =.
    /// </summary>
    public delegate void Func(PointerEventData eventData);
    public Func Enter;
    public Func Exit;
    public Func Down;
    public Func Up;
    public Func Click;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (Enter != null)
        {
            Enter(eventData);
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (Exit != null)
        {
            Exit(eventData);
        }
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        if (Down != null)
        {
            Down(eventData);
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (Up != null)
        {
            Up(eventData);
        }
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (Click != null)
        {
            Click(eventData);
        }
    }
}
