/*
 * A Button that, while dragged, shows a copy of its own GameObject following the pointer and
 * leaves the original in place. OnBeginDrag clones the object and records the start, and OnDrag
 * moves the clone to each pointer position. OnEndDrag or disabling calls ResetUI, which destroys
 * the clone, restores the cached local position and clears the flags. Callers hook begin, end and
 * reset through public delegates that take no arguments.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class UIDrag : Button, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private GameObject m_Img;
        private GameObject m_imgCopy;

        /// <summary>
        /// The position is stored as a Vector2, so the z of the local position is dropped when
        /// cached and restored as 0.
        /// </summary>
        private Vector2 m_InitPos;
        private Vector3 m_startPos;
        private Vector3 m_endPos;

        /// <summary>
        /// m_isDrag becomes true at drag start and m_isOnDrag at the first OnDrag; ResetUI sets
        /// both back to false.
        /// </summary>
        public bool m_isDrag;
        public bool m_isOnDrag;

        public Action OnMouseDown;
        public Action OnMouseUp;

        public Action m_onResetCall;
        public Action m_onDragBegin;
        public Action m_onDragEnd;
        
        protected  override void Start()
        {
            base.Start();
          
            m_Img = this.gameObject;
            m_InitPos = this.transform.localPosition;
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            ResetUI();
        }

        /// <summary>
        /// This also runs from OnDisable, so the reset callback fires on every disable. Before
        /// Start has run, the restored position is zero.
        /// </summary>
        private void ResetUI()
        {
            m_isDrag = false;
            m_isOnDrag = false;
            m_startPos = Vector3.zero;
            m_endPos = Vector3.zero;
            if (m_Img)
            {
                m_Img.SetActive(true);
            }
            if (m_imgCopy)
            {
                DestroyImmediate(m_imgCopy);
                m_imgCopy = null;
            }
            this.transform.localPosition = m_InitPos;

            if (m_onResetCall != null)
                m_onResetCall();
        }

        /// <summary>
        /// The pointer overrides do not call the base Button methods; only the delegates run.
        /// </summary>
        public override void OnPointerDown(PointerEventData eventData)
        {
            if (OnMouseDown != null)
                OnMouseDown();
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            if (OnMouseUp != null)
                OnMouseUp();

        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (m_onDragBegin != null)
                m_onDragBegin();

            // The clone carries this component as well. It is reparented beside the original,
            // given the same local transform, and moved last among its siblings so it draws above
            // them.
            GameObject _obj = Instantiate(m_Img);
            _obj.transform.parent = this.transform.parent;
            _obj.transform.localScale = this.transform.localScale;
            _obj.transform.localPosition = this.transform.localPosition;
            _obj.transform.localRotation = this.transform.localRotation;

            m_imgCopy = _obj;
            m_imgCopy.transform.SetAsLastSibling();

            m_isDrag = true;
            m_startPos = this.transform.position;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (eventData != null)
            {
                if (!m_isOnDrag)
                    m_isOnDrag = true;

                m_endPos = eventData.position;

                if (m_imgCopy == null)
                {
                    Debug.LogError("m_imgCopy == null.");
                    return;
                }
                // The clone's world position is set directly to the pointer's screen coordinates.
                m_imgCopy.transform.position = eventData.position;
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // ResetUI runs before m_onDragEnd, so the end handler finds the clone gone and the
            // original back in place.
            ResetUI();

            if (m_onDragEnd != null)
                m_onDragEnd();
        }

        /// <summary>
        /// 按下不弹起触发的事件
        /// </summary>
        public void AddMouseDown(Action _func)
        {
            OnMouseDown += _func;
        }
        /// <summary>
        /// 松开触发的事件
        /// </summary>
        public void AddMouseUp(Action _func)
        {
            OnMouseUp += _func;
        }

        /// <summary>
        /// 按下不弹起触发的事件
        /// </summary>
        public void RemoveMouseDown(Action _func)
        {
            OnMouseDown -= _func;
        }
        /// <summary>
        /// 松开触发的事件
        /// </summary>
        public void RemoveMouseUp(Action _func)
        {
            OnMouseUp -= _func;
        }
    }
}
