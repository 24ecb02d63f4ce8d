// Plain stand-in for Unity's UI package (UnityEngine.UI: Slider, Scrollbar, ScrollRect), not the real package.
// Values are kept and clamped; nothing is laid out or drawn.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float m_MaxValue = 1f;
        private float m_Value;
        private RectTransform m_FillRect;
        private SliderEvent m_OnValueChanged = new SliderEvent();

        public RectTransform fillRect
        {
            get { return m_FillRect; }
            set { m_FillRect = value; }
        }

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        /// <summary>The range is 0..maxValue; changing it clamps the value again (firing onValueChanged if it moves).</summary>
        public float maxValue
        {
            get { return m_MaxValue; }
            set { if (m_MaxValue != value) { m_MaxValue = value; Set(m_Value); } }
        }

        /// <summary>Clamped to 0..maxValue; fires onValueChanged when it changes.</summary>
        public virtual float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        private void Set(float input)
        {
            float lo = Math.Min(0f, m_MaxValue);
            float hi = Math.Max(0f, m_MaxValue);
            float v = input < lo ? lo : (input > hi ? hi : input);
            if (v == m_Value)
                return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        private float m_Value;

        /// <summary>Clamped to 0..1 (1 is the top of a vertical bar).</summary>
        public float value
        {
            get { return m_Value; }
            set { m_Value = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        private Scrollbar m_VerticalScrollbar;

        public Scrollbar verticalScrollbar
        {
            get { return m_VerticalScrollbar; }
            set { m_VerticalScrollbar = value; }
        }
    }
}
