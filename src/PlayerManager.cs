using UnityEngine;

/// <summary>
/// Holds the players of a scene: shows the players who joined and dresses each one in the skin
/// chosen for it.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    public PlayerController[] PlayerControllers;

    // The sprites of all skins in a row, as many per skin as a player has CharacterSprites: skin 2
    // of a player with side, down and up sprites starts at index 6.
    public Sprite[] SkinSprites;

    void Start()
    {
        UpdateSkins();
        ShowSkinPreview();
    }

    public void UpdateSkins()
    {
        foreach (PlayerController player in PlayerControllers)
        {
            int skin = GameSettings.PlayerCharacterSkins[player.PlayerIndex];
            for (int i = 0; i < player.CharacterSprites.Length; i++)
            {
                player.CharacterSprites[i] = SkinSprites[skin * player.CharacterSprites.Length + i];
            }
        }
    }

    /// <summary>
    /// Shows the characters of the players who joined and hides the others.
    /// </summary>
    public void ShowSkinPreview()
    {
        foreach (PlayerController player in PlayerControllers)
        {
            player.gameObject.SetActive(GameSettings.PlayersEnabled[player.PlayerIndex]);
        }
    }
}
