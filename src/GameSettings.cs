using LorvaTec.Platform;
using UnityEngine;

/// <summary>
/// Settings shared by all scenes, and the lobby's players: who joined, their input presets and
/// their skins. The lobby choices are kept in the save (PRESET_PLAYER_ENABLED_n, PRESET_INPUT_PLAYER_n,
/// PRESET_SKIN_PLAYER_n).
/// </summary>
public class GameSettings : MonoBehaviour
{
    public enum Platform
    {
        Windows,
        PS4,
        XBoxOne,
        SeriesX,
        NintendoSwitch
    }

    public static Platform CurrentPlatform = Platform.Windows;

    public static bool EnableQuit = true;
    public static bool EnableSocialMedia = true;

    // The command line sets demo mode (see BuildParameters).
    public static bool DemoMode
    {
        get { return BuildParameters.DemoMode; }
    }

    public static bool EnableUsingSkills = true;
    public static bool EnableGroundDestroyer = true;
    public static bool EnableEventItems = true;
    public static bool EnableDestroyedShopGraphics = true;

    // Set when stage 1 is first cleared; MenuManager opens the shop on the next return and clears it.
    public static bool ShopTutorialRequired = false;
    // Set when a shop level opens a new game mode; ShopTutorialIcon shows its hint until dismissed.
    public static bool NewModeHintRequired = false;

    // Day length in seconds of stages 1 to 12 (index = stage - 1); the last entry serves shop level
    // 13, which TryForceStartWithoutStory takes as the stage once the story is done.
    public static int[] StageTimes = { 180, 180, 210, 210, 240, 240, 270, 270, 300, 300, 330, 360, 360 };

    // When set, spawners with a preset take these ranges (shortest and longest wait in seconds)
    // instead of their own; NPCSpawnManager starts each spawner only from its required stage on.
    public static bool OverrideSpawnTimes = true;
    public static bool EnableInstantEnemySpawning = false;
    // Each player beyond the first shortens the waits by this share.
    public static float EnemySpawnPlayerCountMod = 0.1f;
    public static Vector2 EnemySpawnTimeRangeSlimes = new Vector2(40, 80);
    public static Vector2 EnemySpawnTimeRangeGhostsLeft = new Vector2(50, 100);
    public static Vector2 EnemySpawnTimeRangeGhostsRight = new Vector2(50, 100);
    public static Vector2 EnemySpawnTimeRangeThieves = new Vector2(45, 90);
    public static Vector2 EnemySpawnTimeRangeSlimesElite = new Vector2(70, 120);
    public static Vector2 EnemySpawnTimeRangeGhostsLeftElite = new Vector2(80, 140);
    public static Vector2 EnemySpawnTimeRangeGhostsRightElite = new Vector2(80, 140);
    public static Vector2 EnemySpawnTimeRangeThievesElite = new Vector2(75, 130);

    // Player 1 is always on.
    public static bool[] PlayersEnabled = { true, false, false, false };
    // 0 W,A,S,D+E; 1 arrows+Return; 2 I,J,K,L+O; 3 numpad; 4-7 gamepads 1-4
    public static int[] PlayerInputPresets = { 0, 1, 2, 3 };
    public static int[] PlayerCharacterSkins = { 0, 0, 0, 0 };

    private const int InputPresetCount = 8;
    private const int SkinCount = 11;

    /// <summary>
    /// Takes the player out of the game for now. The save is left alone: MenuManager disables
    /// players 2 to 4 on first launch just before LoadEnabledPlayers restores them from it.
    /// </summary>
    public void DisablePlayer(int playerIndex)
    {
        if (playerIndex != 0)
        {
            PlayersEnabled[playerIndex] = false;
        }
    }

    /// <summary>
    /// The join of an add-player button. A player who is in already keeps the preset, since
    /// MenuManager.ActivateAddPlayerButtons clicks the buttons of every player who joined before.
    /// </summary>
    public void EnablePlayer(int playerIndex)
    {
        if (PlayersEnabled[playerIndex])
        {
            return;
        }
        PlayersEnabled[playerIndex] = true;
        PlayerInputPresets[playerIndex] = NextFreeInputPreset(playerIndex, PlayerInputPresets[playerIndex]);
        SavePlayers();
    }

    /// <summary>
    /// The input button of a player: moves on to the next preset that no other player uses.
    /// </summary>
    public void NextInputPreset(int playerIndex)
    {
        PlayerInputPresets[playerIndex] = NextFreeInputPreset(playerIndex, (PlayerInputPresets[playerIndex] + 1) % InputPresetCount);
        SavePlayers();
    }

    /// <summary>
    /// The skin button of a player: moves on to the next skin owned.
    /// </summary>
    public void NextSkin(int playerIndex)
    {
        int skin = PlayerCharacterSkins[playerIndex];
        do
        {
            skin = (skin + 1) % SkinCount;
        }
        while (!SaveFileManager.GetBoolAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_SKIN_0 + skin));
        PlayerCharacterSkins[playerIndex] = skin;
        SavePlayers();
    }

    /// <summary>
    /// The game mode dropdown: its index is the mode GamePlayManager reads (0, 1 story, 2 versus,
    /// 3 sandbox).
    /// </summary>
    public void SetGameMode(int mode)
    {
        SaveFileManager.SetIntAtIndex(mode, SaveFileConstants.SAVECONSTS.PRESET_MODE);
        SaveFileManager.SaveGame();
    }

    /// <summary>
    /// Restores the lobby from the save: who joined, their input presets and their skins.
    /// </summary>
    public static void LoadEnabledPlayers()
    {
        for (int i = 0; i < PlayersEnabled.Length; i++)
        {
            PlayersEnabled[i] = i == 0 || SaveFileManager.GetBoolAtIndex(SaveFileConstants.SAVECONSTS.PRESET_PLAYER_ENABLED_1 + i);
            PlayerInputPresets[i] = SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PRESET_INPUT_PLAYER_1 + i);
            PlayerCharacterSkins[i] = SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PRESET_SKIN_PLAYER_1 + i);
        }
    }

    private static void SavePlayers()
    {
        for (int i = 0; i < PlayersEnabled.Length; i++)
        {
            SaveFileManager.SetBoolAtIndex(PlayersEnabled[i], SaveFileConstants.SAVECONSTS.PRESET_PLAYER_ENABLED_1 + i);
            SaveFileManager.SetIntAtIndex(PlayerInputPresets[i], SaveFileConstants.SAVECONSTS.PRESET_INPUT_PLAYER_1 + i);
            SaveFileManager.SetIntAtIndex(PlayerCharacterSkins[i], SaveFileConstants.SAVECONSTS.PRESET_SKIN_PLAYER_1 + i);
        }
        SaveFileManager.SaveGame();
    }

    /// <summary>
    /// The first preset from start on (wrapping round) that no other joined player uses. Four
    /// players leave four of the eight presets free, so one is always found.
    /// </summary>
    private static int NextFreeInputPreset(int playerIndex, int start)
    {
        for (int preset = start; ; preset = (preset + 1) % InputPresetCount)
        {
            bool used = false;
            for (int i = 0; i < PlayersEnabled.Length; i++)
            {
                if (i != playerIndex && PlayersEnabled[i] && PlayerInputPresets[i] == preset)
                {
                    used = true;
                }
            }
            if (!used)
            {
                return preset;
            }
        }
    }
}
