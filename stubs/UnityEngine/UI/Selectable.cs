// Stand-in for Unity's Selectable, Button and InputField: plain, not the engine.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // Interactable, enabled on an active object, and no enabled CanvasGroup above it turns interaction off.
        internal bool IsInteractable()
        {
            if (!m_Interactable || !isActiveAndEnabled)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && !g.interactable)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Empty here, unlike Unity's Selectable, which updates its pressed and highlighted state
        /// on these events.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        readonly ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
        }

        // A click runs the listeners when the button is interactable.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Unlike Unity, which presses only on a left-button click, the event's button is
            // ignored here.
            if (IsInteractable())
            {
                m_OnClick.Invoke();
            }
        }
    }

    public class InputField : Selectable
    {
    }
}
