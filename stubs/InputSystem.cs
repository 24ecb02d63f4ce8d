// Plain stand-in for Unity's Input System package (UnityEngine.InputSystem), not the real package.
// No real device is polled: the host adds and removes devices and sets control values.
//   Host:  var pad = InputSystem.AddDevice<Gamepad>();      // fires onDeviceChange(pad, Added)
//          pad.leftStick.SetValue(new Vector2(1, 0)); pad.buttonSouth.SetValue(1f);
//          (wasPressedThisFrame compares with the value the previous frame saw, by Time.frameCount)
//          InputSystem.DisconnectDevice(pad) / AddDevice(pad) (Reconnected) / RemoveDevice(pad)
//          InputSystem.ResetDevices()  // tests: drop every device, no events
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
        Reconnected,
        Enabled,
        Disabled,
        UsageChanged,
        ConfigurationChanged,
        SoftReset,
        HardReset
    }

    public static class InputSystem
    {
        private static readonly List<InputDevice> s_Devices = new List<InputDevice>();
        private static readonly List<InputDevice> s_Disconnected = new List<InputDevice>();
        private static readonly ReadOnlyCollection<InputDevice> s_DevicesView = s_Devices.AsReadOnly();
        private static readonly ReadOnlyCollection<InputDevice> s_DisconnectedView = s_Disconnected.AsReadOnly();
        private static int s_NextDeviceId = 1;

        public static event Action<InputDevice, InputDeviceChange> onDeviceChange;

        /// <summary>The connected devices, in the order they were added.</summary>
        public static ReadOnlyCollection<InputDevice> devices { get { return s_DevicesView; } }

        /// <summary>Devices unplugged by DisconnectDevice that may come back with AddDevice.</summary>
        public static ReadOnlyCollection<InputDevice> disconnectedDevices { get { return s_DisconnectedView; } }

        /// <summary>Host: creates and adds a device (named after its type, "Gamepad", "Gamepad1", ... unless named).</summary>
        public static T AddDevice<T>(string name = null) where T : InputDevice, new()
        {
            T device = new T();
            if (!string.IsNullOrEmpty(name))
                device.name = name;
            AddDevice(device);
            return device;
        }

        /// <summary>Host: adds a device and fires Added, or Reconnected for a disconnected one. No-op when already added.</summary>
        public static InputDevice AddDevice(InputDevice device)
        {
            if (device == null)
                throw new ArgumentNullException("device");
            if (s_Devices.Contains(device))
                return device;
            bool reconnect = s_Disconnected.Remove(device);
            if (device.deviceId == 0)
                device.deviceId = s_NextDeviceId++;
            if (string.IsNullOrEmpty(device.name))
                device.name = UniqueName(device.GetType().Name);
            s_Devices.Add(device);
            device.OnAddedInternal();
            Fire(device, reconnect ? InputDeviceChange.Reconnected : InputDeviceChange.Added);
            return device;
        }

        /// <summary>Host: removes a connected or disconnected device for good and fires Removed.</summary>
        public static void RemoveDevice(InputDevice device)
        {
            if (device == null)
                return;
            bool wasConnected = s_Devices.Remove(device);
            bool wasDisconnected = s_Disconnected.Remove(device);
            if (wasConnected)
                device.OnRemovedInternal();
            if (wasConnected || wasDisconnected)
                Fire(device, InputDeviceChange.Removed);
        }

        /// <summary>Host: unplugs a device; it leaves devices (and Gamepad.all), joins disconnectedDevices, fires Disconnected.</summary>
        public static void DisconnectDevice(InputDevice device)
        {
            if (device == null || !s_Devices.Remove(device))
                return;
            device.OnRemovedInternal();
            s_Disconnected.Add(device);
            Fire(device, InputDeviceChange.Disconnected);
        }

        /// <summary>Tests: drops every device without events; clearListeners also drops onDeviceChange handlers.</summary>
        public static void ResetDevices(bool clearListeners = false)
        {
            foreach (InputDevice d in s_Devices)
                d.OnRemovedInternal();
            s_Devices.Clear();
            s_Disconnected.Clear();
            s_NextDeviceId = 1;
            Gamepad.ResetAll();
            if (clearListeners)
                onDeviceChange = null;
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
            foreach (InputDevice d in s_Disconnected)
                if (d.name == name) return true;
            return false;
        }
    }

    public class InputDevice
    {
        public string name { get; internal set; }
        public int deviceId { get; internal set; }

        /// <summary>True while the device is connected (in InputSystem.devices).</summary>
        public bool added { get { return InputSystem.devices.Contains(this); } }

        internal virtual void OnAddedInternal() { }
        internal virtual void OnRemovedInternal() { }

        public override string ToString()
        {
            return name + " (" + deviceId + ")";
        }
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

        /// <summary>The gamepad added last (null when none is connected).</summary>
        public static Gamepad current { get; private set; }

        public StickControl leftStick { get; private set; }
        public StickControl rightStick { get; private set; }
        public DpadControl dpad { get; private set; }
        public ButtonControl buttonSouth { get; private set; }
        public ButtonControl buttonEast { get; private set; }
        public ButtonControl buttonWest { get; private set; }
        public ButtonControl buttonNorth { get; private set; }
        public ButtonControl startButton { get; private set; }
        public ButtonControl selectButton { get; private set; }
        public ButtonControl leftShoulder { get; private set; }
        public ButtonControl rightShoulder { get; private set; }

        public Gamepad()
        {
            leftStick = new StickControl(this, "leftStick");
            rightStick = new StickControl(this, "rightStick");
            dpad = new DpadControl(this, "dpad");
            buttonSouth = new ButtonControl(this, "buttonSouth");
            buttonEast = new ButtonControl(this, "buttonEast");
            buttonWest = new ButtonControl(this, "buttonWest");
            buttonNorth = new ButtonControl(this, "buttonNorth");
            startButton = new ButtonControl(this, "start");
            selectButton = new ButtonControl(this, "select");
            leftShoulder = new ButtonControl(this, "leftShoulder");
            rightShoulder = new ButtonControl(this, "rightShoulder");
        }

        internal override void OnAddedInternal()
        {
            if (!s_All.Contains(this))
                s_All.Add(this);
            current = this;
        }

        internal override void OnRemovedInternal()
        {
            s_All.Remove(this);
            if (current == this)
                current = s_All.Count > 0 ? s_All[s_All.Count - 1] : null;
        }

        internal static void ResetAll()
        {
            s_All.Clear();
            current = null;
        }
    }

    public abstract class InputControl
    {
        protected InputControl(InputDevice device, string name)
        {
            this.device = device;
            this.name = name;
        }

        public string name { get; private set; }
        public InputDevice device { get; private set; }

        public override string ToString()
        {
            return device.name + "/" + name;
        }
    }

    public abstract class InputControl<TValue> : InputControl where TValue : struct
    {
        protected TValue m_Value;

        protected InputControl(InputDevice device, string name) : base(device, name) { }

        public TValue ReadValue()
        {
            return m_Value;
        }

        /// <summary>Host: sets the value the game reads from now on.</summary>
        public virtual void SetValue(TValue value)
        {
            m_Value = value;
        }
    }

    public class ButtonControl : InputControl<float>
    {
        /// <summary>Values at or above this count as pressed.</summary>
        public const float PressPoint = 0.5f;

        // Value before the first SetValue made while Time.frameCount was m_SetFrame. The host sets
        // values between frames, so a frame reads the previous frame's value as m_Before when the
        // last change came after frame frameCount - 1 began, else as the current value.
        private float m_Before;
        private int m_SetFrame = int.MinValue;

        public ButtonControl(InputDevice device, string name) : base(device, name) { }

        public bool isPressed { get { return m_Value >= PressPoint; } }

        /// <summary>Pressed now but not in the previous frame.</summary>
        public bool wasPressedThisFrame { get { return isPressed && PreviousFrameValue() < PressPoint; } }

        /// <summary>Released now but pressed in the previous frame.</summary>
        public bool wasReleasedThisFrame { get { return !isPressed && PreviousFrameValue() >= PressPoint; } }

        public override void SetValue(float value)
        {
            int frame = Time.frameCount;
            if (frame != m_SetFrame)
            {
                m_Before = m_Value;
                m_SetFrame = frame;
            }
            m_Value = value;
        }

        private float PreviousFrameValue()
        {
            int frame = Time.frameCount;
            return (m_SetFrame == frame || m_SetFrame == frame - 1) ? m_Before : m_Value;
        }
    }

    public class Vector2Control : InputControl<Vector2>
    {
        public Vector2Control(InputDevice device, string name) : base(device, name) { }
    }

    public class StickControl : Vector2Control
    {
        public StickControl(InputDevice device, string name) : base(device, name) { }
    }

    public class DpadControl : Vector2Control
    {
        public DpadControl(InputDevice device, string name) : base(device, name) { }
    }

    /// <summary>Named by a using alias in GamepadManager; nothing in src/ calls a member of it.</summary>
    public static class InputControlPath
    {
    }

    /// <summary>A set of actions that is enabled or disabled as a whole (no bindings are evaluated).</summary>
    public sealed class InputActionMap
    {
        public InputActionMap(string name = null)
        {
            this.name = name;
        }

        public string name { get; private set; }
        public bool enabled { get; private set; }

        public void Enable()
        {
            enabled = true;
        }

        public void Disable()
        {
            enabled = false;
        }
    }
}
