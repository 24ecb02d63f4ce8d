// The host's handle on this plain stand-in for the Unity engine: registers and loads scenes,
// steps simulated frames, feeds input and physics contacts, marks prefab templates. Not part of
// the real engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Length of one simulated frame in seconds (unscaled).</summary>
        public static float FrameTime = 1f / 60f;
        public static bool QuitRequested;
        public static List<string> OpenedUrls = new List<string>();
        public static bool LogToConsole = true;
        /// <summary>Every Debug.LogError/LogException message (and exceptions thrown by game code), newest last.</summary>
        public static List<string> Errors = new List<string>();

        public static void RegisterScene(int buildIndex, string name, Action build)
            => Engine.registeredScenes[buildIndex] = new KeyValuePair<string, Action>(name, build);

        /// <summary>Loads a scene now: old scene objects destroyed, build run, then Awake/OnEnable.</summary>
        public static void LoadFirstScene(int buildIndex) { Engine.pendingLoad = null; Engine.LoadNow(buildIndex); }

        public static void Step() => Engine.Frame();
        public static void Step(int frames) { for (int i = 0; i < frames; i++) Engine.Frame(); }
        public static void StepSeconds(float seconds) => Step((int)Math.Ceiling(seconds / FrameTime - 1e-4));

        public static void PressKey(string key) => Input.Press(Input.ParseKey(key));
        public static void HoldKey(string key) => Input.Hold(Input.ParseKey(key));
        public static void ReleaseKey(string key) => Input.Release(Input.ParseKey(key));
        public static void SetAxis(string name, float value) => Input.axes[name] = value;

        public static void TriggerEnter(GameObject a, GameObject b) => Contact(a, b, "OnTriggerEnter", true);
        public static void TriggerExit(GameObject a, GameObject b) => Contact(a, b, "OnTriggerExit", true);
        public static void Collide(GameObject a, GameObject b, float impulse = 1f) => Contact(a, b, "OnCollisionEnter", false, impulse);
        public static void CollideStay(GameObject a, GameObject b) => Contact(a, b, "OnCollisionStay", false, 1f);

        static Collider ColliderOf(GameObject g) => g.GetComponent<Collider>() ?? g.AddComponent<BoxCollider>();

        /// <summary>Like physics: nothing happens when either object is inactive or its collider disabled.
        /// Disabled scripts still get the message, as in Unity.</summary>
        static void Contact(GameObject a, GameObject b, string message, bool trigger, float impulse = 0f)
        {
            if (a == null || b == null) return;
            Collider ca = ColliderOf(a), cb = ColliderOf(b);
            if (!a.activeInHierarchy || !b.activeInHierarchy || !ca.enabled || !cb.enabled) return;
            Vector3 dir = (a.transform.position - b.transform.position).normalized;
            if (dir == Vector3.zero) dir = Vector3.up;
            Send(a, message, trigger ? (object)cb : new Collision(cb, dir * impulse));
            Send(b, message, trigger ? (object)ca : new Collision(ca, -dir * impulse));
        }

        static void Send(GameObject g, string message, object arg)
        {
            if (g == null || !g.activeInHierarchy) return;
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
                if (!m.destroyed) Engine.SendByName(m, message, arg);
        }

        /// <summary>Makes a hierarchy a prefab asset template: out of every scene, no messages, not found, kept over loads.</summary>
        public static void MakePrefab(GameObject root)
        {
            if (root == null) return;
            if (root.transform.parentT != null) root.transform.SetParent(null, false);
            root.sceneData = Engine.prefabScene;
            foreach (GameObject g in root.Subtree(true))
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>())
                {
                    Engine.StopCoroutines(m); Engine.CancelInvokes(m);
                    m.enabledState = false;
                }
        }

        public static void SetPaths(string persistentDataPath, string streamingAssetsPath)
        {
            Application.persistentPath = persistentDataPath;
            Application.streamingPath = streamingAssetsPath;
        }

        public static IEnumerable<GameObject> SceneRoots() => Engine.Roots().ToArray();

        /// <summary>GameObject.Find that also finds inactive objects (never prefab templates).</summary>
        public static GameObject FindAny(string nameOrPath) => Engine.FindByPath(nameOrPath, true);
    }
}
