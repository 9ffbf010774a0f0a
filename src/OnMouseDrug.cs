/*
 * Relays EventSystem begin-drag, drag and end-drag events on this object to three optional
 * callbacks taking the pointer data; an unset callback means the event is ignored.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class OnMouseDrug : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{


    /// <summary>
    /// Assigning one of these fields with = replaces any earlier handler rather than adding to it.
    /// </summary>
    public System.Action<PointerEventData> onBeginDragCallBack;

    public System.Action<PointerEventData> OnDragCallBack;
    public System.Action<PointerEventData> OnEndDragCallBack;


    public void OnBeginDrag(PointerEventData eventData)
    {
        if (onBeginDragCallBack != null)
        {
            onBeginDragCallBack(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (OnDragCallBack != null)
        {
            OnDragCallBack(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (OnEndDragCallBack != null)
        {
            OnEndDragCallBack(eventData);
        }
    }
}
