// Plain stand-in for Unity's UI package (UnityEngine.UI selectables: Selectable, Button, Toggle), not the real package.
// There is no EventSystem: Select() records the selection in Selectable.CurrentSelected, and the host
// "clicks" with Press(), which acts like a pointer click or submit (only when active and interactable).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        private bool m_Interactable = true;

        /// <summary>The selectable last selected (the stand-in for the EventSystem's current selection).</summary>
        public static Selectable CurrentSelected { get; set; }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }

        /// <summary>Makes this the current selection, whether interactable or not (as in Unity).</summary>
        public virtual void Select()
        {
            CurrentSelected = this;
        }

        /// <summary>Host-facing: true when this component is the current selection.</summary>
        public bool IsSelected()
        {
            return CurrentSelected == this;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        /// <summary>Host-facing click: invokes onClick only when active and interactable; returns whether it did.</summary>
        public bool Press()
        {
            if (!IsActive() || !IsInteractable())
                return false;
            m_OnClick.Invoke();
            return true;
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool m_IsOn;
        private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        /// <summary>Setting a different value fires onValueChanged(isOn).</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            Set(value, false);
        }

        /// <summary>Host-facing click: flips isOn only when active and interactable; returns whether it did.</summary>
        public bool Press()
        {
            if (!IsActive() || !IsInteractable())
                return false;
            isOn = !isOn;
            return true;
        }

        private void Set(bool value, bool notify)
        {
            if (m_IsOn == value)
                return;
            m_IsOn = value;
            if (notify)
                m_OnValueChanged.Invoke(m_IsOn);
        }
    }
}
