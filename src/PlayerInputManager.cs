using UnityEngine;

/// <summary>
/// Gives every player the input preset chosen for it in GameSettings.
/// </summary>
public class PlayerInputManager : MonoBehaviour
{
    // Public: MenuManager calls it again whenever a preset changes.
    public void Start()
    {
        foreach (PlayerController player in FindObjectOfType<PlayerManager>().PlayerControllers)
        {
            player.InputPreset = GameSettings.PlayerInputPresets[player.PlayerIndex];
        }
    }
}
