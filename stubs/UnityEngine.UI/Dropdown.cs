// Plain stand-in for Unity's UI package (UnityEngine.UI: Dropdown, InputField), not the real package.
// No list is ever opened: the host sets value (or text) directly.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            private string m_Text;

            public OptionData(string text)
            {
                m_Text = text;
            }

            public string text
            {
                get { return m_Text; }
                set { m_Text = value; }
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        private List<OptionData> m_Options = new List<OptionData>();
        private int m_Value;
        private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value ?? new List<OptionData>(); }
        }

        public DropdownEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        /// <summary>Clamped to the options (ignored while there are none); fires onValueChanged when it changes.</summary>
        public int value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        public void AddOptions(List<string> texts)
        {
            foreach (string t in texts)
                m_Options.Add(new OptionData(t));
        }

        private void Set(int input)
        {
            if (m_Options.Count == 0)
                return;
            int v = input < 0 ? 0 : (input > m_Options.Count - 1 ? m_Options.Count - 1 : input);
            if (v == m_Value)
                return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        private string m_Text = string.Empty;

        /// <summary>Never null: null is stored as the empty string. The host types by setting it.</summary>
        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }
}
