// Stand-in for Unity's UnityEngine.UI.Dropdown (engine not available here; no option list is shown).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        public DropdownEvent onValueChanged = new DropdownEvent();
        int m_Value;

        public int value
        {
            get { return m_Value; }
            set
            {
                if (m_Value != value)
                {
                    m_Value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
