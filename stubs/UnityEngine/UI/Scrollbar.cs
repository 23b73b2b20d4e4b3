// Stand-in for Unity's UnityEngine.UI.Scrollbar (engine not available here; nothing is scrolled).
using System;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Math.Max(0f, Math.Min(1f, value)); }
        }
    }
}
