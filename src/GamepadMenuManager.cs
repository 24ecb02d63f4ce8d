using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu control by gamepad: FocusButton selects the button the pad starts from, and the pad's
/// back button (B, joystick button 1) clicks the back button of the open panel.
/// </summary>
public class GamepadMenuManager : MonoBehaviour
{
    public Button BackButton;

    void Update()
    {
        if (BackButton != null && Input.GetKeyDown("joystick button 1") && BackButton.gameObject.activeInHierarchy && BackButton.interactable)
        {
            BackButton.onClick.Invoke();
        }
    }

    public void FocusButton(Button button)
    {
        button.Select();
    }

    /// <summary>
    /// null leaves the open panel without a way back by pad.
    /// </summary>
    public void SetBackButton(Button button)
    {
        BackButton = button;
    }
}
