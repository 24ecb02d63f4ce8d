// Plain stand-in for Unity's Time: simulated frame time stepped by EngineHost, never the wall
// clock. Not the real engine.
using System;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Scaled frame step (fixedDeltaTime inside FixedUpdate, as in Unity).</summary>
        public static float deltaTime => Engine.inFixed ? Engine.FixedDelta : Engine.deltaTime;
        public static float unscaledDeltaTime => Engine.unscaledDeltaTime;
        /// <summary>Fixed step; defaults to EngineHost.FrameTime, so FixedUpdate runs once per frame at timeScale 1 and not at all at timeScale 0.</summary>
        public static float fixedDeltaTime { get { return Engine.FixedDelta; } set { Engine.fixedDeltaSetting = value > 0 ? value : (float?)null; } }
        public static float time => (float)(Engine.inFixed ? Engine.fixedTime : Engine.time);
        public static float timeScale
        {
            get { return Engine.timeScale; }
            set
            {
                if (value < 0f) { Debug.LogError("Time.timeScale can't be negative."); return; }
                Engine.timeScale = value;
            }
        }
    }
}
