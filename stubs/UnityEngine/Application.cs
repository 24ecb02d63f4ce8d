// Plain stand-in for Unity's Application, Cursor and RuntimePlatform: plain values set by
// the host; Quit and OpenURL are only recorded (EngineHost.QuitRequested, EngineHost.OpenedUrls).
// Not the real engine.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, PS4 = 25, XboxOne = 27, Switch = 32
    }
    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

    public static class Application
    {
        internal static string persistentPath, streamingPath;
        internal static void ResetState() { targetFrameRate = -1; runInBackground = false; persistentPath = null; streamingPath = null; }

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static bool isMobilePlatform => false;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
        public static string version => "1.0";
        public static string dataPath => AppContext.BaseDirectory;
        public static string persistentDataPath => persistentPath ?? Path.Combine(Path.GetTempPath(), "unity-standin-persistent");
        public static string streamingAssetsPath => streamingPath ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static void Quit() { EngineHost.QuitRequested = true; }
        public static void Quit(int exitCode) => Quit();
        public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }
}
