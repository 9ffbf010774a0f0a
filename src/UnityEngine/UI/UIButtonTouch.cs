/*
 * A UIButton that also exposes parameterless down and up callbacks. The pointer-down and
 * pointer-up overrides invoke only these delegates and do not call the base methods. The Add and
 * Remove helpers attach handlers to the delegates or detach them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
namespace UnityEngine.UI
{
    /// <summary>
    /// 自定义Button
    /// </summary>
    [AddComponentMenu("UI/HY/UIButtonTouch", 303)]
    public class UIButtonTouch : UIButton, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// Both callbacks take no arguments, so the event data is not passed on.
        /// </summary>
        public System.Action OnMouseDown;
        /// <summary>
        /// 松开触发的事件
        /// </summary>
        public System.Action OnMouseUp;
        /// <summary>
        /// 监听按下事件
        /// </summary>
        /// <param name="eventData"></param>
        public override void OnPointerDown(PointerEventData eventData)
        {
            if (OnMouseDown != null)
                OnMouseDown();
        }
        /// <summary>
        /// 监听 松开 事件
        /// </summary>
        /// <param name="eventData"></param>
        public override void OnPointerUp(PointerEventData eventData)
        {
            if (OnMouseUp != null)
                OnMouseUp();
        }

        /// <summary>
        /// 按下不弹起触发的事件
        /// </summary>
        public void AddMouseDown(System.Action _func)
        {
            // Adding the same handler twice makes it run twice; removing a handler that was never
            // added leaves the delegate unchanged.
            OnMouseDown += _func;
        }
        /// <summary>
        /// 松开触发的事件
        /// </summary>
        public void AddMouseUp(System.Action _func)
        {
            OnMouseUp += _func;
        }

        /// <summary>
        /// 按下不弹起触发的事件
        /// </summary>
        public void RemoveMouseDown(System.Action _func)
        {
            OnMouseDown -= _func;
        }
        /// <summary>
        /// 松开触发的事件
        /// </summary>
        public void RemoveMouseUp(System.Action _func)
        {
            OnMouseUp -= _func;
        }
    }
}
