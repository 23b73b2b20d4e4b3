// Stand-in for Unity's UnityEngine.UI.Toggle (engine not available here).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        ToggleGroup m_Group;
        bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value); }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set { SetToggleGroup(value, true); }
        }

        void OnEnable()
        {
            SetToggleGroup(m_Group, false);
        }

        void OnDisable()
        {
            SetToggleGroup(null, false);
        }

        void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (m_Group != null)
            {
                m_Group.UnregisterToggle(this);
            }
            if (setMemberValue)
            {
                m_Group = newGroup;
            }
            if (newGroup != null && isActiveAndEnabled)
            {
                newGroup.RegisterToggle(this);
                if (m_IsOn)
                {
                    newGroup.NotifyToggleOn(this);
                }
            }
        }

        void Set(bool value)
        {
            if (m_IsOn == value)
            {
                return;
            }
            m_IsOn = value;
            // Only this toggle's isActiveAndEnabled is checked, whereas Unity also requires the
            // group itself to be active and enabled before forcing the toggle on.
            if (m_Group != null && isActiveAndEnabled && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
            {
                m_IsOn = true;
                m_Group.NotifyToggleOn(this);
            }
            onValueChanged.Invoke(m_IsOn);
        }
    }
}
