// Plain stand-in for Unity's Input System package (UnityEngine.InputSystem), not the real package.
// No real device is polled: the host adds and removes devices and sets control values.
//   Host:  var pad = InputSystem.AddDevice<Gamepad>();      // fires onDeviceChange(pad, Added)
//          pad.leftStick.SetValue(new Vector2(1, 0)); pad.buttonSouth.SetValue(1f);
//          InputSystem.RemoveDevice(pad)                    // fires onDeviceChange(pad, Removed)
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace UnityEngine.InputSystem
{
    public enum InputDeviceChange
    {
        Added,
        Removed,
        Disconnected,
        Reconnected
    }

    public static class InputSystem
    {
        private static readonly List<InputDevice> s_Devices = new List<InputDevice>();
        private static readonly ReadOnlyCollection<InputDevice> s_DisconnectedView = new List<InputDevice>().AsReadOnly();

        public static event Action<InputDevice, InputDeviceChange> onDeviceChange;

        /// <summary>Always empty: the host only adds and removes devices, it never unplugs one.</summary>
        public static ReadOnlyCollection<InputDevice> disconnectedDevices { get { return s_DisconnectedView; } }

        /// <summary>Host: creates and adds a device (named after its type, "Gamepad", "Gamepad1", ...) and fires Added.</summary>
        public static T AddDevice<T>() where T : InputDevice, new()
        {
            T device = new T();
            device.name = UniqueName(device.GetType().Name);
            s_Devices.Add(device);
            device.OnAddedInternal();
            Fire(device, InputDeviceChange.Added);
            return device;
        }

        /// <summary>Host: removes a connected device and fires Removed.</summary>
        public static void RemoveDevice(InputDevice device)
        {
            if (device == null || !s_Devices.Remove(device))
                return;
            device.OnRemovedInternal();
            Fire(device, InputDeviceChange.Removed);
        }

        private static void Fire(InputDevice device, InputDeviceChange change)
        {
            Action<InputDevice, InputDeviceChange> handler = onDeviceChange;
            if (handler != null)
                handler(device, change);
        }

        private static string UniqueName(string baseName)
        {
            string candidate = baseName;
            for (int i = 1; NameTaken(candidate); i++)
                candidate = baseName + i;
            return candidate;
        }

        private static bool NameTaken(string name)
        {
            foreach (InputDevice d in s_Devices)
                if (d.name == name) return true;
            return false;
        }
    }

    public class InputDevice
    {
        public string name { get; internal set; }

        internal virtual void OnAddedInternal() { }
        internal virtual void OnRemovedInternal() { }
    }

    public class Pointer : InputDevice
    {
    }

    public class Gamepad : InputDevice
    {
        private static readonly List<Gamepad> s_All = new List<Gamepad>();
        private static readonly ReadOnlyCollection<Gamepad> s_AllView = s_All.AsReadOnly();

        /// <summary>The connected gamepads, in the order they were added.</summary>
        public static ReadOnlyCollection<Gamepad> all { get { return s_AllView; } }

        public StickControl leftStick { get; private set; }
        public DpadControl dpad { get; private set; }
        public ButtonControl buttonSouth { get; private set; }

        public Gamepad()
        {
            leftStick = new StickControl();
            dpad = new DpadControl();
            buttonSouth = new ButtonControl();
        }

        internal override void OnAddedInternal()
        {
            s_All.Add(this);
        }

        internal override void OnRemovedInternal()
        {
            s_All.Remove(this);
        }
    }

    public abstract class InputControl
    {
    }

    public abstract class InputControl<TValue> : InputControl where TValue : struct
    {
        private TValue m_Value;

        public TValue ReadValue()
        {
            return m_Value;
        }

        /// <summary>Host: sets the value the game reads from now on.</summary>
        public void SetValue(TValue value)
        {
            m_Value = value;
        }
    }

    public class ButtonControl : InputControl<float>
    {
    }

    public class Vector2Control : InputControl<Vector2>
    {
    }

    public class StickControl : Vector2Control
    {
    }

    public class DpadControl : Vector2Control
    {
    }

    /// <summary>Named by a using alias in GamepadManager; nothing in src/ calls a member of it.</summary>
    public static class InputControlPath
    {
    }

    /// <summary>A set of actions that is enabled or disabled as a whole; no bindings are evaluated and nothing reads the state.</summary>
    public sealed class InputActionMap
    {
        public InputActionMap(string name = null)
        {
        }

        public void Enable()
        {
        }

        public void Disable()
        {
        }
    }
}
