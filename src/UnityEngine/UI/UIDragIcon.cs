/*
 * A Button that, while dragged, shows a separate copy of its Image following the pointer and dims
 * the original. Start caches the Image, its color and its local position. OnBeginDrag loads a copy
 * prefab under the same parent, matches its sprite, size, pivot and transform, and darkens the
 * original. OnDrag moves the copy to the pointer. OnEndDrag and OnDisable call ResetUI, which
 * restores color and position and destroys the copy. Begin, end and reset are reported through
 * delegates that take no arguments.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace UnityEngine.UI
{
    public class UIDragIcon : Button, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private Image m_Img;
        private Image m_imgCopy;
        private Color m_InitColor;
        /// <summary>
        /// The position is cached as a Vector2, so z is restored as 0.
        /// </summary>
        private Vector2 m_InitPos;
        private Vector3 m_startPos;
        private Vector3 m_endPos;

        public bool m_isDrag;
        public bool m_isOnDrag;

        public Action OnMouseDown;
        public Action OnMouseUp;

        public Action m_onResetCall;
        public Action m_onDragBegin;
        public Action m_onDragEnd;

        protected override void Start()
        {
            base.Start();

            // An Image must be on this GameObject, because ResetUI and the drag handlers use it.
            m_Img = transform.GetComponent<Image>();
            m_InitColor = m_Img.color;
            m_InitPos = this.transform.localPosition;
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            ResetUI();
        }

        /// <summary>
        /// This runs on every disable and at every drag end, firing m_onResetCall each time. It
        /// destroys the whole copy GameObject, not just its Image.
        /// </summary>
        private void ResetUI()
        {
            m_isDrag = false;
            m_isOnDrag = false;
            m_startPos = Vector3.zero;
            m_endPos = Vector3.zero;
            if (m_Img)
            {
                m_Img.color = m_InitColor;
            }
            if (m_imgCopy)
            {
                DestroyImmediate(m_imgCopy.gameObject);
                m_imgCopy = null;
            }
            this.transform.localPosition = m_InitPos;

            if (m_onResetCall != null)
                m_onResetCall();
        }

        /// <summary>
        /// Only the delegates run; the base Button pointer methods are not called.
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

            // The prefab must carry an Image, which the following lines fill in from the original.
            GameObject _obj = ResourcesManager.Instance.loader.InstantiatePrefab("Prefab/UI/Widget/UIDragIconCopy", transform.parent);
            _obj.transform.localScale = this.transform.localScale;
            _obj.transform.localPosition = this.transform.localPosition;
            _obj.transform.localRotation = this.transform.localRotation;

            m_imgCopy = _obj.GetComponent<Image>();
            m_imgCopy.sprite = m_Img.sprite;
            m_imgCopy.rectTransform.sizeDelta = m_Img.rectTransform.sizeDelta;
            m_imgCopy.rectTransform.pivot = m_Img.rectTransform.pivot;
            // Turning off raycastTarget stops the copy under the pointer from catching events
            // meant for what lies below it.
            m_imgCopy.raycastTarget = false;
            m_imgCopy.transform.SetAsLastSibling();

            // Scales the RGB channels to 60% and forces full alpha, so (1,1,1,0.5) becomes
            // (0.6,0.6,0.6,1); ResetUI restores the cached color.
            m_Img.color = new Color(m_InitColor.r * 0.6f, m_InitColor.g * 0.6f, m_InitColor.b * 0.6f, 1);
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
                // The copy's world position is set to the pointer's screen coordinates.
                m_imgCopy.transform.position = eventData.position;
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // The reset and its callback come before m_onDragEnd.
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
