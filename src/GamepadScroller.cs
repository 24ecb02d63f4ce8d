using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves the target ScrollRect's vertical scrollbar while the stick is held past ±0.6, at
/// scrollSpeed of the full range per second.
/// </summary>
public class GamepadScroller : MonoBehaviour
{
    public ScrollRect target;
    public float scrollSpeed = 0.1f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetAxis("Vertical") > 0.6f)
            target.verticalScrollbar.value += scrollSpeed * Time.deltaTime;
        else if (Input.GetAxis("Vertical") < -0.6f)
            target.verticalScrollbar.value -= scrollSpeed * Time.deltaTime;

        // clamp to the scrollbar range
        if (target.verticalScrollbar.value < 0f)
            target.verticalScrollbar.value = 0f;
        if (target.verticalScrollbar.value > 1f)
            target.verticalScrollbar.value = 1f;
    }

    public void ResetScroller()
    {
        // A value of 1 is the top of a vertical scrollbar.
        target.verticalScrollbar.value = 1f;
    }
}
