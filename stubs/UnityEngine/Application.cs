// Plain stand-in for Unity's Application and Cursor: plain values set by the host; Quit is only
// recorded (EngineHost.QuitRequested) and OpenURL only records the address (EngineHost.OpenedUrls).
// Not the real engine.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static string persistentPath, streamingPath;

        public static int targetFrameRate { get; set; } = -1;
        public static bool isMobilePlatform => false;
        public static string persistentDataPath => persistentPath ?? Path.Combine(Path.GetTempPath(), "unity-standin-persistent");
        public static string streamingAssetsPath => streamingPath ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static void Quit() { EngineHost.QuitRequested = true; }
        public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }
}
