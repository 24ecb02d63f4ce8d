using UnityEngine;
using UnityEngine.UI;

// This class is used for demo mode. It switches between two texts

public class OverlayTextController : MonoBehaviour
{
    public string overlayText;
    public string demoText;
    /// <summary>
    /// A Text component on the same object is required; its text is chosen once, at start.
    /// </summary>
    private void Start()
    {
        if (GameSettings.DemoMode)
        {
            gameObject.GetComponent<Text>().text = demoText;
        }
        else
        {
            gameObject.GetComponent<Text>().text = overlayText;
        }
    }
}
