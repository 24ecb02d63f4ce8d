// Plain stand-in for Unity's UnityEngine.SceneManagement (Scene, SceneManager): scenes are
// registered by the host with a build function (EngineHost.RegisterScene); LoadScene switches at
// the start of the next frame. Not the real engine.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }

        public string name => data?.name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);

        /// <summary>Deferred to the start of the next frame (the last request of a frame wins).</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (!Engine.registeredScenes.ContainsKey(sceneBuildIndex))
            {
                Debug.LogError("Cannot load scene: Invalid scene build index (" + sceneBuildIndex + ").");
                return;
            }
            Engine.pendingLoad = sceneBuildIndex;
        }
        public static void LoadScene(string sceneName)
        {
            foreach (var pair in Engine.registeredScenes)
            {
                string n = pair.Value.Key;
                if (n == sceneName)
                {
                    LoadScene(pair.Key);
                    return;
                }
            }
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
        }
    }
}
