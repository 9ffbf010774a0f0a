// Stand-in for Unity's Toggle and ToggleGroup: plain, not the engine.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] ToggleGroup m_Group;
        [SerializeField] bool m_IsOn;

        public readonly ToggleEvent onValueChanged = new ToggleEvent();

        // Changing it raises onValueChanged. In an active group, turning on turns the others off (each raises its
        // own event first), and the last toggle on cannot be turned off unless the group allows switching off.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                bool grouped = m_Group != null && m_Group.isActiveAndEnabled && isActiveAndEnabled;
                // Refused silently here with no event, whereas Unity puts the toggle back on and
                // raises onValueChanged with true.
                if (grouped && !value && !m_Group.allowSwitchOff && !m_Group.AnyOtherOn(this))
                {
                    return;
                }
                m_IsOn = value;
                if (grouped && value)
                {
                    m_Group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(value);
            }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null)
                {
                    m_Group.Unregister(this);
                }
                m_Group = value;
                if (m_Group != null && isActiveAndEnabled)
                {
                    m_Group.Register(this);
                    if (m_IsOn && m_Group.isActiveAndEnabled)
                    {
                        m_Group.NotifyToggleOn(this);
                    }
                }
            }
        }

        protected override void OnEnable()
        {
            if (m_Group != null)
            {
                m_Group.Register(this);
            }
        }

        protected override void OnDisable()
        {
            if (m_Group != null)
            {
                m_Group.Unregister(this);
            }
        }

        // A click flips the toggle when it is interactable.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Unlike Unity, which flips only on a left-button click, the event's button is ignored
            // here.
            if (IsInteractable())
            {
                isOn = !isOn;
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;
        [NonSerialized] readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        internal void Register(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle))
            {
                m_Toggles.Add(toggle);
            }
        }

        internal void Unregister(Toggle toggle)
        {
            m_Toggles.Remove(toggle);
        }

        internal bool AnyOtherOn(Toggle toggle)
        {
            return m_Toggles.Exists(t => t != toggle && t.isOn);
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            // Unlike Unity's ToggleGroup, which throws when the toggle is not registered in the
            // group, no membership check is made here.
            foreach (Toggle t in m_Toggles.ToArray())
            {
                if (t != toggle && t != null)
                {
                    t.isOn = false;
                }
            }
        }
    }
}
