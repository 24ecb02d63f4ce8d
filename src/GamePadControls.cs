using UnityEngine.InputSystem;

/// <summary>
/// The input actions class generated from the GamePadControls asset: one action map, "Action",
/// that GamepadManager enables and disables. The players read the pads through GamepadManager's
/// readers, so the map holds no actions of its own.
/// </summary>
public class GamePadControls
{
    public InputActionMap Action { get; private set; }

    public GamePadControls()
    {
        Action = new InputActionMap("Action");
    }
}
