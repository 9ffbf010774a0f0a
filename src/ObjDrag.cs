/*
 * Forwards EventSystem drag events on this object to assignable delegates and does nothing when
 * one is unset. The begin, drag and end handlers are virtual, so subclasses can add behaviour.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class ObjDrag: MonoBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Func InitializePotentialDrag;
    public Func BeginDrag;
    public Func Drag;
    public Func EndDrag;

    public void OnInitializePotentialDrag(PointerEventData eventData) {
        InitializePotentialDrag?.Invoke(eventData);
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        BeginDrag?.Invoke(eventData);
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        Drag?.Invoke(eventData);
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        EndDrag?.Invoke(eventData);
    }

    /// <summary>
    /// Shared delegate type taking the pointer event data.
    /// </summary>
    public delegate void Func(PointerEventData eventData);
}
