// Plain stand-in for Unity's UnityEngine.SceneManagement (Scene, SceneManager): scenes are
// registered by the host with a build function (EngineHost.RegisterScene); LoadScene switches at
// the start of the next frame. Not the real engine.
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }

        public string name => data?.name;
        public int buildIndex => data?.buildIndex ?? -1;
        public int handle => data?.handle ?? 0;
        public bool isLoaded => data != null && (data == Engine.activeScene || data == Engine.ddolScene);
        public bool IsValid() => data != null;
        public GameObject[] GetRootGameObjects() { SceneData d = data; return Engine.Roots().Where(g => g.sceneData == d).ToArray(); }

        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public bool Equals(Scene o) => data == o.data;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => handle;
        public override string ToString() => name;
    }

    public static class SceneManager
    {
        internal static double loadTime;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void ResetState() { sceneLoaded = null; loadTime = 0; }
        internal static void RaiseLoaded(Scene s)
        {
            loadTime = Engine.time;
            sceneLoaded?.Invoke(s, LoadSceneMode.Single);
        }

        public static int sceneCount => 1;
        public static int sceneCountInBuildSettings => Engine.registeredScenes.Count == 0 ? 0 : Engine.registeredScenes.Keys.Max() + 1;
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);

        /// <summary>Deferred to the start of the next frame (the last request of a frame wins).</summary>
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (!Engine.registeredScenes.ContainsKey(sceneBuildIndex))
            {
                Debug.LogError("Cannot load scene: Invalid scene build index (" + sceneBuildIndex + ").");
                return;
            }
            if (mode == LoadSceneMode.Additive) Debug.LogWarning("Additive scene loading is not supported by the stand-in; loading as Single.");
            Engine.pendingLoad = sceneBuildIndex;
        }
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            foreach (var pair in Engine.registeredScenes)
            {
                string n = pair.Value.Key;
                if (n == sceneName)
                {
                    LoadScene(pair.Key, mode);
                    return;
                }
            }
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
        }
    }
}
