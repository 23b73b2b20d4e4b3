// Stand-in for Unity's UnityEngine.UI.Slider (engine not available here).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unlike Unity's Slider, there is no wholeNumbers rounding and no SetValueWithoutNotify; each
    /// changing set notifies listeners.
    /// </summary>
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged = new SliderEvent();
        float m_MinValue;
        float m_MaxValue = 1f;
        float m_Value;

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; Set(m_Value); }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; Set(m_Value); }
        }

        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        void Set(float input)
        {
            float newValue = Math.Max(m_MinValue, Math.Min(m_MaxValue, input));
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            onValueChanged.Invoke(newValue);
        }
    }
}
