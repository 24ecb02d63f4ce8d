using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreenManager : MonoBehaviour
{
    /// <summary>
    /// Static so the value set before loading this scene is still there in Start.
    /// </summary>
    public static string TargetScene;

    // Start is called before the first frame update
    void Start()
    {
        SceneManager.LoadScene(TargetScene);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
