using UnityEngine;
using LorvaTec.Platform;

namespace LorvaTec.General
{
    /// <summary>
    /// Tagged log lines through UnityEngine.Debug. The source is a component or a log name; debug
    /// lines are only written in BuildParameters.DebugMode.
    /// </summary>
    public static class Log
    {
        public static void DebugEnter(object source, string message)
        {
            if (BuildParameters.DebugMode) Debug.Log(Format(source, "> ", message));
        }

        public static void DebugExit(object source, string message)
        {
            if (BuildParameters.DebugMode) Debug.Log(Format(source, "< ", message));
        }

        public static void DebugEvent(object source, string message)
        {
            if (BuildParameters.DebugMode) Debug.Log(Format(source, "* ", message));
        }

        public static void InfoEnter(object source, string message)
        {
            Debug.Log(Format(source, "> ", message));
        }

        public static void InfoExit(object source, string message)
        {
            Debug.Log(Format(source, "< ", message));
        }

        public static void InfoEvent(object source, string message)
        {
            Debug.Log(Format(source, "* ", message));
        }

        public static void Warn(object source, string message)
        {
            Debug.LogWarning(Format(source, "! ", message));
        }

        public static void Error(object source, string message)
        {
            Debug.LogError(Format(source, "!! ", message));
        }

        private static string Format(object source, string mark, string message)
        {
            // Components are named by their type, plain names are used as given.
            string name = source is Component ? source.GetType().Name : source.ToString();
            return "[" + name + "] " + mark + message;
        }
    }
}
