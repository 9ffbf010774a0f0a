/*
 * Shows a UISnake stretched from this object to the pointer while this object is dragged. Begin
 * records this transform's world position as the tail, and dragging shows the snake. Each OnDrag
 * stores the pointer position and marks it pending, and Update redraws the snake at most once per
 * frame from that position. Reset runs at Start, on disable and at drag end; it hides the snake
 * and fires the reset callback.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using XLua;

namespace UnityEngine.UI
{
    [LuaCallCSharp(GenFlag.No)]
    public class UISnakeDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public UISnake m_snake;

        private Vector3 m_startPos;
        private Vector3 m_endPos;

        public bool m_isDrag;
        /// <summary>
        /// m_isOnDrag means a new pointer position is waiting to be drawn; Update clears it after
        /// redrawing.
        /// </summary>
        public bool m_isOnDrag;

        public Action m_onResetCall;
        public Action m_onDragBegin;
        public Action m_onDragEnd;

        void Start()
        {
            Reset();
        }

        void OnDisable()
        {
            Reset();
        }

        public void Reset()
        {
            m_isDrag = false;
            m_isOnDrag = false;
            m_startPos = Vector3.zero;
            m_endPos = Vector3.zero;
            if (m_snake)
            {
                m_snake.gameObject.SetActive(false);
            }

            if (m_onResetCall != null)
                m_onResetCall();
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (m_onDragBegin != null)
                m_onDragBegin();

            m_isDrag = true;
            m_startPos = this.transform.position;
            // Puts the snake at its parent's local origin before it is shown.
            m_snake.transform.localPosition = Vector3.zero;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (eventData != null)
            {
                if (!m_isOnDrag)
                {
                    m_isOnDrag = true;
                    // Because Update clears the flag, this runs again on later frames; activating
                    // an object that is already active changes nothing.
                    m_snake.gameObject.SetActive(true);
                }

                m_endPos = eventData.position;
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            Reset();

            if (m_onDragEnd != null)
                m_onDragEnd();
        }

        void Update()
        {
            if (m_isDrag && m_isOnDrag)
            {
                m_isOnDrag = false;

                // The start is a world position and the end is the pointer's screen position;
                // UISnake.Refresh uses them as tail and head.
                m_snake.Refresh(m_startPos, m_endPos);
            }
        }

        public void AddDragBeginCall(Action _func)
        {
            m_onDragBegin += _func;
        }

        public void AddEndDragCall(Action _func)
        {
            m_onDragEnd += _func;
        }

        public void RemoveDragBeginCall(Action _func)
        {
            m_onDragBegin -= _func;
        }

        public void RemoveEndDragCall(Action _func)
        {
            m_onDragEnd -= _func;
        }
    }
}
