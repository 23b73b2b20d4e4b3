// Stand-in for Unity's UnityEngine.UI.InputField (engine not available here).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        /// <summary>
        /// Nothing here ever invokes onEndEdit; Unity fires it when editing ends.
        /// </summary>
        public SubmitEvent onEndEdit = new SubmitEvent();
        string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? string.Empty;
                if (m_Text != value)
                {
                    m_Text = value;
                    onValueChanged.Invoke(m_Text);
                }
            }
        }
    }
}
