using UnityEngine;
using System;

/// <summary>
/// Serializable lets Unity save these fields and show them in the Inspector when this is embedded
/// in a component.
/// </summary>
[Serializable]
public class NumberControllerStruct
{
    public UnityEngine.UI.Button ButtonSub;
    public UnityEngine.Events.UnityAction ActionSub;
    /// <summary>
    /// Defaults to 1.
    /// </summary>
    public float Step = 1.0f;
    public OnPointerLongTouch.Func ActionSubLongTouch;

    public UnityEngine.UI.Button ButtonAdd;
    public UnityEngine.Events.UnityAction ActionAdd;
    public OnPointerLongTouch.Func ActionAddLongTouch;
}
