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

        private float m_MinValue = 0f;
        private float m_MaxValue = 1f;
        private bool m_WholeNumbers;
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

        /// <summary>Changing the range clamps the value again (firing onValueChanged if it moves).</summary>
        public float minValue
        {
            get { return m_MinValue; }
            set { if (m_MinValue != value) { m_MinValue = value; Set(m_Value, true); } }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { if (m_MaxValue != value) { m_MaxValue = value; Set(m_Value, true); } }
        }

        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set { if (m_WholeNumbers != value) { m_WholeNumbers = value; Set(m_Value, true); } }
        }

        /// <summary>Clamped to minValue..maxValue (rounded when wholeNumbers); fires onValueChanged when it changes.</summary>
        public virtual float value
        {
            get { return m_WholeNumbers ? (float)Math.Round(m_Value) : m_Value; }
            set { Set(value, true); }
        }

        /// <summary>The value mapped to 0..1 over the range (0 when the range is empty).</summary>
        public float normalizedValue
        {
            get
            {
                float range = m_MaxValue - m_MinValue;
                if (Math.Abs(range) < 1e-6f)
                    return 0f;
                float t = (value - m_MinValue) / range;
                return t < 0f ? 0f : (t > 1f ? 1f : t);
            }
            set
            {
                float t = value < 0f ? 0f : (value > 1f ? 1f : value);
                this.value = m_MinValue + (m_MaxValue - m_MinValue) * t;
            }
        }

        public virtual void SetValueWithoutNotify(float input)
        {
            Set(input, false);
        }

        private void Set(float input, bool notify)
        {
            float lo = Math.Min(m_MinValue, m_MaxValue);
            float hi = Math.Max(m_MinValue, m_MaxValue);
            float v = input < lo ? lo : (input > hi ? hi : input);
            if (m_WholeNumbers)
                v = (float)Math.Round(v);
            if (v == m_Value)
                return;
            m_Value = v;
            if (notify)
                m_OnValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        private float m_Value;
        private ScrollEvent m_OnValueChanged = new ScrollEvent();

        public ScrollEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        /// <summary>Clamped to 0..1 (1 is the top of a vertical bar); fires onValueChanged when it changes.</summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = value < 0f ? 0f : (value > 1f ? 1f : value);
                if (v == m_Value)
                    return;
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        private Scrollbar m_VerticalScrollbar;
        private float m_VerticalNormalizedPosition;

        public Scrollbar verticalScrollbar
        {
            get { return m_VerticalScrollbar; }
            set { m_VerticalScrollbar = value; }
        }

        /// <summary>The vertical scrollbar's value when there is one, otherwise a stored 0..1 position.</summary>
        public float verticalNormalizedPosition
        {
            get { return m_VerticalScrollbar != null ? m_VerticalScrollbar.value : m_VerticalNormalizedPosition; }
            set
            {
                m_VerticalNormalizedPosition = value < 0f ? 0f : (value > 1f ? 1f : value);
                if (m_VerticalScrollbar != null)
                    m_VerticalScrollbar.value = m_VerticalNormalizedPosition;
            }
        }
    }
}
