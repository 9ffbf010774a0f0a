/*
 * Forwards Unity's mouse messages for this object's collider to parameterless delegates, each
 * skipped when unset. Other components subscribe with +=, as OnMouseLongTouch does.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class OnMouse: MonoBehaviour {

    public Func Down;
    public Func Up;
    public Func UpAsButton;
    public Func Enter;
    public Func Over;
    public Func Exit;

    public Func Drag;

    private void OnMouseDown() {
        Down?.Invoke();
    }

    private void OnMouseUp() {
        Up?.Invoke();
    }

    /// <summary>
    /// Raised only when the button is released over the same collider it was pressed on.
    /// </summary>
    private void OnMouseUpAsButton() {
        UpAsButton?.Invoke();
    }
    
    private void OnMouseEnter() {
        Enter?.Invoke();
    }
    
    private void OnMouseOver() {
        Over?.Invoke();
    }
    
    private void OnMouseExit() {
        Exit?.Invoke();
    }

    private void OnMouseDrag() {
        Drag?.Invoke();
    }

    public delegate void Func();
}
