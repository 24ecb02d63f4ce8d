// Plain stand-in for Unity's Debug: log lines to the console (EngineHost.LogToConsole switches
// it off); errors are also kept in EngineHost.Errors. Not the real engine.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string prefix, object message, bool error)
        {
            string text = prefix + (message ?? "Null");
            if (error) EngineHost.Errors.Add(text);
            if (!EngineHost.LogToConsole) return;
            if (error) Console.Error.WriteLine(text); else Console.Out.WriteLine(text);
        }

        public static void Log(object message) => Write("", message, false);
        public static void LogWarning(object message) => Write("Warning: ", message, false);
        public static void LogError(object message) => Write("Error: ", message, true);
        public static void LogException(Exception exception) => Write("Exception: ", exception, true);
        public static void LogException(Exception exception, Object context) => Write("Exception: ", exception, true);
    }
}
