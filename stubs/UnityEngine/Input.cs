// Plain stand-in for Unity's legacy Input and KeyCode: key and axis state fed by EngineHost
// (PressKey, HoldKey, ReleaseKey, SetAxis), "down this frame" flags per simulated frame. Not the
// real engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        RightCommand = 309, LeftCommand = 310,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6,
        JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13,
        JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> queuedPress = new HashSet<KeyCode>(), queuedHold = new HashSet<KeyCode>(), queuedRelease = new HashSet<KeyCode>(), autoRelease = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, KeyCode> byName = new Dictionary<string, KeyCode>();

        static Input()
        {
            void Add(KeyCode k, string n) => byName[n] = k;
            for (int i = 0; i < 26; i++) Add(KeyCode.A + i, ((char)('a' + i)).ToString());
            for (int i = 0; i < 10; i++) { Add(KeyCode.Alpha0 + i, i.ToString()); Add(KeyCode.Keypad0 + i, "[" + i + "]"); }
            for (int i = 0; i < 15; i++) Add(KeyCode.F1 + i, "f" + (i + 1));
            for (int i = 0; i < 7; i++) Add(KeyCode.Mouse0 + i, "mouse " + i);
            for (int b = 0; b < 20; b++) Add(KeyCode.JoystickButton0 + b, "joystick button " + b);
            string[] pairs =
            {
                "Backspace:backspace", "Tab:tab", "Clear:clear", "Return:return", "Pause:pause", "Escape:escape", "Space:space",
                "Quote:'", "Comma:,", "Minus:-", "Period:.", "Slash:/", "Semicolon:;", "Equals:=", "LeftBracket:[", "Backslash:\\",
                "RightBracket:]", "BackQuote:`", "Delete:delete", "KeypadPeriod:[.]", "KeypadDivide:[/]", "KeypadMultiply:[*]",
                "KeypadMinus:[-]", "KeypadPlus:[+]", "KeypadEnter:enter", "KeypadEquals:equals", "UpArrow:up", "DownArrow:down",
                "RightArrow:right", "LeftArrow:left", "Insert:insert", "Home:home", "End:end", "PageUp:page up", "PageDown:page down",
                "Numlock:numlock", "CapsLock:caps lock", "ScrollLock:scroll lock", "RightShift:right shift", "LeftShift:left shift",
                "RightControl:right ctrl", "LeftControl:left ctrl", "RightAlt:right alt", "LeftAlt:left alt", "RightCommand:right cmd",
                "LeftCommand:left cmd",
            };
            foreach (string p in pairs) { int c = p.IndexOf(':'); Add((KeyCode)Enum.Parse(typeof(KeyCode), p.Substring(0, c)), p.Substring(c + 1)); }
        }

        /// <summary>A KeyCode name ("Escape", "Keypad5") or a Unity key string ("escape", "[5]", "joystick button 7").</summary>
        internal static KeyCode ParseKey(string key)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            if (byName.TryGetValue(key, out KeyCode k)) return k;
            if (Enum.TryParse(key, true, out k) && Enum.IsDefined(typeof(KeyCode), k) && !char.IsDigit(key[0])) return k;
            if (byName.TryGetValue(key.ToLowerInvariant(), out k)) return k;
            throw new ArgumentException("Input Key named: " + key + " is unknown");
        }

        internal static void Press(KeyCode k) => queuedPress.Add(k);
        internal static void Hold(KeyCode k) { queuedHold.Add(k); queuedRelease.Remove(k); }
        internal static void Release(KeyCode k) { queuedRelease.Add(k); queuedHold.Remove(k); }

        internal static void BeginFrame()
        {
            down.Clear();
            foreach (KeyCode k in autoRelease) held.Remove(k);
            autoRelease.Clear();
            foreach (KeyCode k in queuedRelease) held.Remove(k);
            foreach (KeyCode k in queuedPress) { if (held.Add(k)) autoRelease.Add(k); down.Add(k); }
            foreach (KeyCode k in queuedHold) { if (held.Add(k)) down.Add(k); autoRelease.Remove(k); }
            queuedPress.Clear(); queuedHold.Clear(); queuedRelease.Clear();
        }
        internal static void EndFrame() { down.Clear(); }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyDown(string name) => down.Contains(ParseKey(name));
        public static bool anyKey => held.Count > 0;

        /// <summary>The value the host set (0 when never set); no smoothing.</summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
    }
}
