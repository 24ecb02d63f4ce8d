// Plain stand-in for Unity's Debug: log lines to the console (EngineHost.LogToConsole switches
// it off); errors are also kept in EngineHost.Errors. Not the real engine.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild => true;

        static void Write(string prefix, object message, bool error)
        {
            string text = prefix + (message ?? "Null");
            if (error) EngineHost.Errors.Add(text);
            if (!EngineHost.LogToConsole) return;
            if (error) Console.Error.WriteLine(text); else Console.Out.WriteLine(text);
        }

        public static void Log(object message) => Write("", message, false);
        public static void Log(object message, Object context) => Write("", message, false);
        public static void LogWarning(object message) => Write("Warning: ", message, false);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message, false);
        public static void LogError(object message) => Write("Error: ", message, true);
        public static void LogError(object message, Object context) => Write("Error: ", message, true);
        public static void LogException(Exception exception) => Write("Exception: ", exception, true);
        public static void LogException(Exception exception, Object context) => Write("Exception: ", exception, true);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError("Assertion failed: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f) { }
    }
}
