/*
 * Drives the main menu and lobby UI. On Start it loads the save through SaveFileManager, copies
 * saved settings into the settings controls and camera effects, and restores enabled players. It
 * then picks which panel opens: the title screen on the very first menu load, the shop when a shop
 * tutorial is pending, and otherwise a lobby panel chosen by platform. The static
 * GameIsInitialized flag survives scene loads and is what tells a first visit apart from a return
 * to the menu. UI callbacks write changed settings back into the save and, except on PS4, persist
 * it at once.
 */
using System.Collections;
using LorvaTec.Platform;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class MenuManager : MonoBehaviour
{
    [Header("General")]
    public PlayerManager playermanager;
    public GamepadMenuManager gamepadMenuManager;

    [Header("UI")]
    public GameObject UI;
    /// <summary>
    /// One label per player, matched by reference in UpdatePlayerInputText; entries 0 to 3 stand
    /// for players 0 to 3.
    /// </summary>
    public Text[] InputTexts;
    /// <summary>
    /// Matched by reference in UpdatePlayerSkinText; entries 0 to 4 stand for player indexes 0 to
    /// 4.
    /// </summary>
    public Text[] SkinTexts;
    /// <summary>
    /// Indexed in the same order as GameSettings.PlayersEnabled; ActivateAddPlayerButtons clicks
    /// the entry of each enabled player.
    /// </summary>
    public Button[] AddPlayerButtons;
    public Image[] SkillIconImages;
    /// <summary>
    /// Slot 0 is shown when the selected skin's save flag is false; skin n otherwise uses slot n +
    /// 1, so skins 0 to 10 need at least twelve sprites here.
    /// </summary>
    public Sprite[] SkillIconSprites;
    public GameObject VideoPanel;
    public Button LobbyBackButton;
    public Button ShopBackButton;
    public Button ShopFocusButton;
    public GameObject ShopPanel;
    public GameObject LobbyPanel;
    public GameObject LobbyPanelPS4;
    public GameObject TitleScreenPanel;
    public GameObject PlayerCharacters;
    public Button PS4TitleStartButton;
    public GameObject EndGamePanel;
    public Button EndGameButton;
    public Button StartGameButton;
    public Button[] SkinSelectionButtons;
    public GameObject[] StoryTitleTexts;

    [Header("Settings")]
    public Toggle AntialiasingToggleButton;
    public Toggle BloomToggleButton;
    public Toggle ContrastToggleButton;
    public Toggle VignetteToggleButton;
    public Toggle FullscreenToggleButton;
    public Slider AudioSoundEffectsSlider;
    public Slider AudioMusicSlider;
    public Dropdown ResolutionDropdown;
    public Dropdown LanguageDropdown;
    public Dropdown GameModeDropdown;

    [Header("Camera")]
    public Camera MainCam;

    [Header("SaveValues")]
    public Text[] MoneyTexts;
    /// <summary>
    /// Copy of the saved money value, refreshed by LoadLobbyValues; writing this field does not
    /// change the save.
    /// </summary>
    public int Money;
    public Text[] SpecialMoneyTexts;
    /// <summary>
    /// Filled from the PLAYER_SHOP_LEVEL save entry, the same value TryForceStartWithoutStory uses
    /// as a stage number.
    /// </summary>
    public int SpecialMoney;

    /// <summary>
    /// Static, so it keeps its value across scene loads. It is false only before the first main
    /// menu load and after ClearData, and it decides whether Start shows the title screen or the
    /// lobby.
    /// </summary>
    public static bool GameIsInitialized = false;

    /// <summary>
    /// Waits 0.2 seconds of real time, so a paused or slowed timeScale does not delay it, and then
    /// shows the video panel if one is assigned.
    /// </summary>
    private IEnumerator LateInitVideo()
    {
        yield return new WaitForSecondsRealtime(0.2f);

        if (VideoPanel != null) VideoPanel.SetActive(true);
        yield return null;
    }

    private void Start()
    {
        // The static flag means the 60 fps target is set once per run, not each time a scene with
        // this component starts.
        if (!InitManager.targetFrameRateIsInit)
        {
            Application.targetFrameRate = 60;
            InitManager.targetFrameRateIsInit = true;
        }

        StartCoroutine(LateInitVideo());
        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            // The save must be loaded before LoadSettingsValues and the label updates below, since
            // they all read from SaveFileManager.
            SaveFileManager.LoadGame();

            LoadSettingsValues();

            if (BuildParameters.IsRunningOnPS4)
            {
                FindObjectOfType<GamepadMenuManager>().FocusButton(PS4TitleStartButton);
            }

            if (!GameIsInitialized)
            {
                // On the first menu load players 1 to 3 are switched off. Outside PS4,
                // GameSettings.LoadEnabledPlayers then runs and may turn them back on from the
                // save.
                FindObjectOfType<GameSettings>().DisablePlayer(1);
                FindObjectOfType<GameSettings>().DisablePlayer(2);
                FindObjectOfType<GameSettings>().DisablePlayer(3);
                if (!BuildParameters.IsRunningOnPS4)
                {
                    GameSettings.LoadEnabledPlayers();
                }
            }

            foreach (Text t in InputTexts)
            {
                UpdatePlayerInputText(t);
            }
            foreach (Text t in SkinTexts)
            {
                UpdatePlayerSkinText(t);
            }
            // Clicks the add button of each player that GameSettings marks as enabled, replaying
            // the lobby's own add-player handlers.
            ActivateAddPlayerButtons();
        }

        // Runs in every scene, not only the main menu, so MainCam must be assigned and carry the
        // four effect components wherever this component is used.
        SetCameraEffects();

        // GameObject.Find only returns active objects, so each lobby is looked up again and
        // deactivated only if it is active now; the right lobby panel is turned back on below when
        // returning to the menu.
        if (GameObject.Find("Lobby") != null)
        {
            GameObject.Find("Lobby").SetActive(false);
        }
        if (GameObject.Find("PS4Lobby") != null)
        {
            GameObject.Find("PS4Lobby").SetActive(false);
        }

        // CHECK GAME STATUS (Only in main menu)
        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            // True here means the menu is being entered again after a game, so the title screen is
            // skipped.
            if (GameIsInitialized)
            {
                if (TitleScreenPanel != null)
                {
                    TitleScreenPanel.SetActive(false);
                }

                // A pending shop tutorial opens the shop and simulates a click on ShopFocusButton.
                // This is skipped when the story has just finished, so the lobby opens and Update
                // then swaps it for the end-game panel.
                if (GameSettings.ShopTutorialRequired && !StoryManager.GameFinished) // SHOP DIRECTLY AFTER FIRST STAGE
                {
                    ShopPanel.SetActive(true);
                    gamepadMenuManager.FocusButton(ShopFocusButton);
                    ShopFocusButton.onClick.Invoke();

                    if (BuildParameters.IsRunningOnPS4)
                    {
                        gamepadMenuManager.SetBackButton(null);
                    }
                    else
                    {
                        gamepadMenuManager.SetBackButton(ShopBackButton);
                    }
                }
                else
                {
                    // PS4, Switch, Series X and Xbox One use the console lobby with no back
                    // button; every other platform gets the regular lobby, whose back button is
                    // LobbyBackButton.
                    if (BuildParameters.IsRunningOnPS4 || GameSettings.CurrentPlatform == GameSettings.Platform.NintendoSwitch || GameSettings.CurrentPlatform == GameSettings.Platform.SeriesX || GameSettings.CurrentPlatform == GameSettings.Platform.XBoxOne)
                    {
                        LobbyPanelPS4.SetActive(true);
                        gamepadMenuManager.SetBackButton(null);
                    }
                    else
                    {
                        LobbyPanel.SetActive(true);
                        gamepadMenuManager.SetBackButton(LobbyBackButton);
                    }
                }

                // Cleared after either branch, so the shop opens by itself only once, even when
                // the finished-story case skipped it.
                if (GameSettings.ShopTutorialRequired)
                {
                    GameSettings.ShopTutorialRequired = false;
                }

                LoadLobbyValues();
            }
            else // TITLE PAGE (Does only appear when first opening the game)
            {
                // Set before the title screen shows, so the next main menu load in this run goes
                // straight to the lobby.
                GameIsInitialized = true;
                TitleScreenPanel.SetActive(true);
                PlayerCharacters.SetActive(false);
            }
        }

        if (GameModeDropdown != null)
        {
            // Option 3 is removed before option 2 so the second removal still hits the intended
            // entry. With shop level 10 both go, while removing 2 first would shift the old option
            // 3 down to index 2 and make RemoveAt(3) delete a different entry. Levels 11 and 12
            // remove only option 3.
            if (SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_SHOP_LEVEL) < 13)
                GameModeDropdown.options.RemoveAt(3);

            if (SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_SHOP_LEVEL) < 11)
                GameModeDropdown.options.RemoveAt(2);
        }
    }

    private void Update()
    {
        if (!BuildParameters.IsRunningOnPS4)
        {
            // The press is forwarded only while the start button's parent panel is active and the
            // button is interactable, so this button cannot start a game from other menus.
            if (Input.GetKeyDown("joystick button 7") && StartGameButton != null && StartGameButton.gameObject.transform.parent.gameObject.activeSelf && StartGameButton.interactable) //When player press start on xbox controller
            {
                StartGameButton.onClick.Invoke();
            }
        }

        // StoryManager.GameFinished is cleared at the end, so the switch to the end-game panel
        // happens once per finished story; scenes without an EndGamePanel leave the flag set.
        if (EndGamePanel != null && StoryManager.GameFinished)
        {
            LobbyPanelPS4.SetActive(false);
            LobbyPanel.SetActive(false);
            EndGamePanel.SetActive(true);
            gamepadMenuManager.FocusButton(EndGameButton);
            gamepadMenuManager.SetBackButton(EndGameButton);
            StoryManager.GameFinished = false;
        }
    }

    public void LoadSceneWithName(string name) // Load the LoadingScreen, which loads and activates name.
    {
        // The target must be set before the Loading scene starts, because that scene takes its
        // destination from this static field.
        LoadingScreenManager.TargetScene = name;
        SceneManager.LoadScene("Loading");
    }

    public void TryForceStartWithoutStory(string name) // Forces the game to start if game mode is not story mode, Is attached to build version
    {
        // Preset modes 0 and 1 make this do nothing. Any other mode starts at a stage equal to the
        // saved shop level: a shop level of 7 sets CurrentStage to 7 before loading the scene.
        if (SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PRESET_MODE) != 0 && SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PRESET_MODE) != 1)
        {
            StoryManager.CurrentStage = SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_SHOP_LEVEL);
            LoadSceneWithName(name);
        }
    }

    public void QuitGame() // Quits the game only if GameSettings.EnableQuit is set to true (Enabled in build version)
    {
        if (GameSettings.EnableQuit)
        {
            Application.Quit();
        }
    }

    public void OpenWebsite(string url)
    {
        if (GameSettings.EnableSocialMedia)
        {
            Application.OpenURL(url);
        }
    }

    public void UpdatePlayerInputText(Text text) // udpates the text of the key setting button
    {
        int playerindex = 0;
        // Labels are identified by reference. A text that matches none of the four keeps index 0,
        // and InputTexts needs four entries unless an earlier one matches.
        if (text == InputTexts[0])
        {
            playerindex = 0;
        }
        else if (text == InputTexts[1])
        {
            playerindex = 1;
        }
        else if (text == InputTexts[2])
        {
            playerindex = 2;
        }
        else if (text == InputTexts[3])
        {
            playerindex = 3;
        }

        string tempintext = "?";
        // Presets 0 to 3 are keyboard layouts and 4 to 7 are gamepads 1 to 4; any other value
        // leaves the label as a question mark.
        switch (GameSettings.PlayerInputPresets[playerindex])
        {
            case 0:
                tempintext = "W,A,S,D+E";
                break;
            case 1:
                tempintext = "Arrows + Return";
                break;
            case 2:
                tempintext = "I,J,K,L+O";
                break;
            case 3:
                tempintext = "5,1,2,3+4 (Numpad)";
                break;
            case 4:
                tempintext = "Gamepad1";
                break;
            case 5:
                tempintext = "Gamepad2";
                break;
            case 6:
                tempintext = "Gamepad3";
                break;
            case 7:
                tempintext = "Gamepad4";
                break;
        }

        text.text = tempintext;
        // Calls Start on the scene's PlayerInputManager again after the label changes.
        // FindObjectOfType returns null when there is none, which would throw here.
        FindObjectOfType<PlayerInputManager>().Start();
    }

    public void UpdatePlayerSkinText(Text text)
    {
        int index = 0;
        // Same reference matching as for the input labels, over five entries; no match falls back
        // to player 0.
        if (text == SkinTexts[0]) index = 0;
        else if (text == SkinTexts[1]) index = 1;
        else if (text == SkinTexts[2]) index = 2;
        else if (text == SkinTexts[3]) index = 3;
        else if (text == SkinTexts[4]) index = 4;

        UpdatePlayerSkinText(text, index);
    }

    public void UpdatePlayerSkinText(Text text, int playerIndex) // udpates the text of the skin setting button
    {
        string tempSkinDescription = "\n";
        int cost = 0;
        string tempintext = "?";
        SaveFileConstants.SAVECONSTS tempSkinToCheck = SaveFileConstants.SAVECONSTS.PLAYER_SKIN_0;

        switch (GameSettings.PlayerCharacterSkins[playerIndex])
        {
            case 0: // default
                tempSkinToCheck = SaveFileConstants.SAVECONSTS.PLAYER_SKIN_0;
                cost = 0;
                tempSkinDescription = GetPlayerSkinSecondLine(tempSkinToCheck, LocaManager.TranslateText("@Adept"), cost);
                tempintext = "<color=blue>" + LocaManager.TranslateText("@SkinName0") + "</color>" + tempSkinDescription;
                SkillIconImages[playerIndex].sprite = SkillIconSprites[1];

                // Falls back to sprite 0 when the skin's save flag is false; every case below ends
                // with the same check.
                if (!SaveFileManager.GetBoolAtIndex(tempSkinToCheck)) SkillIconImages[playerIndex].sprite = SkillIconSprites[0];
                FindObjectOfType<TooltipManager>().HardToolTips[playerIndex] = "@SkillToolTip0";
                break;
            case 1: // beauty
                tempSkinToCheck = SaveFileConstants.SAVECONSTS.PLAYER_SKIN_1;
                cost = 50;
                tempSkinDescription = GetPlayerSkinSecondLine(tempSkinToCheck, LocaManager.TranslateText("@Beauty"), cost);
                tempintext = "<color=#cf7d02>" + LocaManager.TranslateText("@SkinName1") + "</color>" + tempSkinDescription;
                SkillIconImages[playerIndex].sprite = SkillIconSprites[2];

                if (!SaveFileManager.GetBoolAtIndex(tempSkinToCheck)) SkillIconImages[playerIndex].sprite = SkillIconSprites[0];
                FindObjectOfType<TooltipManager>().HardToolTips[playerIndex] = "@SkillToolTip1";
                break;
            case 2: // mortar
                tempSkinToCheck = SaveFileConstants.SAVECONSTS.PLAYER_SKIN_2;
                cost = 100;
                tempSkinDescription = GetPlayerSkinSecondLine(tempSkinToCheck, LocaManager.TranslateText("@SilverAlchemist"), cost);
                tempintext = "<color=#aa0000>" + LocaManager.TranslateText("@SkinName2") + "</color>" + tempSkinDescription;
                SkillIconImages[playerIndex].sprite = SkillIconSprites[3];

                if (!SaveFileManager.GetBoolAtIndex(tempSkinToCheck)) SkillIconImages[playerIndex].sprite = SkillIconSprites[0];
                FindObjectOfType<TooltipManager>().HardToolTips[playerIndex] = "@SkillToolTip2";
                break;
            case 3: // nerd
                tempSkinToCheck = SaveFileConstants.SAVECONSTS.PLAYER_SKIN_3;
                cost = 100;
                tempSkinDescription = GetPlayerSkinSecondLine(tempSkinToCheck, LocaManager.TranslateText("@Nerd"), cost);
                tempintext = "<color=#aa00aa>" + LocaManager.TranslateText("@SkinName3") + "</color>" + tempSkinDescription;
                SkillIconImages[playerIndex].sprite = SkillIconSprites[4];

                if (!SaveFileManager.GetBoolAtIndex(tempSkinToCheck)) SkillIconImages[playerIndex].sprite = SkillIconSprites[0];
                FindObjectOfType<TooltipManager>().HardToolTips[playerIndex] = "@SkillToolTip3";
                break;
            case 4: // dryad
                tempSkinToCheck = SaveFileConstants.SAVECONSTS.PLAYER_SKIN_4;
                cost = 200;
                tempSkinDescription = GetPlayerSkinSecondLine(tempSkinToCheck, LocaManager.TranslateText("@Dryad"), cost);
                tempintext = "<color=#00ff44>" + LocaManager.TranslateText("@SkinName4") + " </color>" + tempSkinDescription;
                SkillIconImages[playerIndex].sprite = SkillIconSprites[5];

                if (!SaveFileManager.GetBoolAtIndex(tempSkinToCheck)) SkillIconImages[playerIndex].sprite = SkillIconSprites[0];
                FindObjectOfType<TooltipManager>().HardToolTips[playerIndex] = "@SkillToolTip4";
                break;
            case 5: // fire
                tempSkinToCheck = SaveFileConstants.SAVECONSTS.PLAYER_SKIN_5;
                cost = 200;
                tempSkinDescription = GetPlayerSkinSecondLine(tempSkinToCheck, LocaManager.TranslateText("@FireElemental"), cost);
                tempintext = "<color=#cc5500>" + LocaManager.TranslateText("@SkinName5") + " </color>" + tempSkinDescription;
                SkillIconImages[playerIndex].sprite = SkillIconSprites[6];

                if (!SaveFileManager.GetBoolAtIndex(tempSkinToCheck)) SkillIconImages[playerIndex].sprite = SkillIconSprites[0];
                FindObjectOfType<TooltipManager>().HardToolTips[playerIndex] = "@SkillToolTip5";
                break;
            case 6: // aqua
                tempSkinToCheck = SaveFileConstants.SAVECONSTS.PLAYER_SKIN_6;
                cost = 300;
                tempSkinDescription = GetPlayerSkinSecondLine(tempSkinToCheck, LocaManager.TranslateText("@WaterElemental"), cost);
                tempintext = "<color=#33ccff>" + LocaManager.TranslateText("@SkinName6") + " </color>" + tempSkinDescription;
                SkillIconImages[playerIndex].sprite = SkillIconSprites[7];

                if (!SaveFileManager.GetBoolAtIndex(tempSkinToCheck)) SkillIconImages[playerIndex].sprite = SkillIconSprites[0];
                FindObjectOfType<TooltipManager>().HardToolTips[playerIndex] = "@SkillToolTip6";
                break;
            case 7: // aero
                tempSkinToCheck = SaveFileConstants.SAVECONSTS.PLAYER_SKIN_7;
                cost = 300;
                tempSkinDescription = GetPlayerSkinSecondLine(tempSkinToCheck, LocaManager.TranslateText("@WindElemental"), cost);
                tempintext = "<color=#ccccff>" + LocaManager.TranslateText("@SkinName7") + " </color>" + tempSkinDescription;
                SkillIconImages[playerIndex].sprite = SkillIconSprites[8];

                if (!SaveFileManager.GetBoolAtIndex(tempSkinToCheck)) SkillIconImages[playerIndex].sprite = SkillIconSprites[0];
                FindObjectOfType<TooltipManager>().HardToolTips[playerIndex] = "@SkillToolTip7";
                break;
            case 8: // mummy
                tempSkinToCheck = SaveFileConstants.SAVECONSTS.PLAYER_SKIN_8;
                cost = 300;
                tempSkinDescription = GetPlayerSkinSecondLine(tempSkinToCheck, LocaManager.TranslateText("@Undead"), cost);
                tempintext = "<color=#996633>" + LocaManager.TranslateText("@SkinName8") + " </color>" + tempSkinDescription;
                SkillIconImages[playerIndex].sprite = SkillIconSprites[9];

                if (!SaveFileManager.GetBoolAtIndex(tempSkinToCheck)) SkillIconImages[playerIndex].sprite = SkillIconSprites[0];
                FindObjectOfType<TooltipManager>().HardToolTips[playerIndex] = "@SkillToolTip8";
                break;
            case 9: // brown
                tempSkinToCheck = SaveFileConstants.SAVECONSTS.PLAYER_SKIN_9;
                cost = 300;
                tempSkinDescription = GetPlayerSkinSecondLine(tempSkinToCheck, LocaManager.TranslateText("@Dog"), cost);
                tempintext = "<color=#503520>" + LocaManager.TranslateText("@SkinName9") + " </color>" + tempSkinDescription;
                SkillIconImages[playerIndex].sprite = SkillIconSprites[10];

                if (!SaveFileManager.GetBoolAtIndex(tempSkinToCheck)) SkillIconImages[playerIndex].sprite = SkillIconSprites[0];
                FindObjectOfType<TooltipManager>().HardToolTips[playerIndex] = "@SkillToolTip9";
                break;
            case 10: // master
                tempSkinToCheck = SaveFileConstants.SAVECONSTS.PLAYER_SKIN_10;
                cost = 300;
                tempSkinDescription = GetPlayerSkinSecondLine(tempSkinToCheck, LocaManager.TranslateText("@Master"), cost);
                tempintext = "<color=#6A5D00>" + LocaManager.TranslateText("@SkinName10") + " </color>" + tempSkinDescription;
                SkillIconImages[playerIndex].sprite = SkillIconSprites[11];

                if (!SaveFileManager.GetBoolAtIndex(tempSkinToCheck)) SkillIconImages[playerIndex].sprite = SkillIconSprites[0];
                FindObjectOfType<TooltipManager>().HardToolTips[playerIndex] = "@SkillToolTip10";
                break;
        }

        // Runs on every refresh, including the batch refreshes from Start and LoadLobbyValues, so
        // each icon pulses once per call.
        StartCoroutine(UIObjectPopUpAnimation(SkillIconImages[playerIndex].gameObject));
        text.text = tempintext;
        playermanager.UpdateSkins();
        playermanager.ShowSkinPreview();
    }

    private string GetPlayerSkinSecondLine(SaveFileConstants.SAVECONSTS skin, string classname, int price)
    {
        string secondLine = "";

        if (SaveFileManager.GetBoolAtIndex(skin))
        {
            secondLine += "";
        }
        else
        {
            secondLine += "";
        }

        return secondLine;
    }

    public void ActivateAddPlayerButtons()
    {
        // Only entry 0 is checked. When it is set, AddPlayerButtons must hold at least as many
        // entries as GameSettings.PlayersEnabled, or the index runs past the array.
        if (AddPlayerButtons[0] != null)
        {
            int index = 0;
            foreach (bool playerEnabled in GameSettings.PlayersEnabled)
            {
                if (playerEnabled)
                {
                    // Invoking onClick runs the button's listeners as if it were clicked, even
                    // when the button is not interactable.
                    AddPlayerButtons[index].onClick.Invoke();
                }
                index++;
            }
        }
    }

    public void LoadLobbyValues()
    {
        // The labels below are filled from the save through these fields, so the save stays the
        // source for both money values.
        Money = SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_MONEY);

        foreach (Text t in MoneyTexts)
        {
            // The null-coalescing operator keeps a null result from the formatter off the label,
            // and each label pulses through UIObjectPopUpAnimation.
            t.text = MathFormat.IntThousandSeparator(Money) ?? "";
            StartCoroutine(UIObjectPopUpAnimation(t.gameObject));
        }

        SpecialMoney = SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_SHOP_LEVEL);
        foreach (Text t in SpecialMoneyTexts)
        {
            t.text = MathFormat.IntThousandSeparator(SpecialMoney) ?? "";
            StartCoroutine(UIObjectPopUpAnimation(t.gameObject));
        }

        // Refreshing every skin label here also reruns the icon, tooltip and PlayerManager updates
        // for each player.
        foreach (Text t in SkinTexts)
        {
            UpdatePlayerSkinText(t);
        }
    }

    private void LoadSettingsValues()
    {
        // Assigning isOn or value on Toggle, Dropdown and Slider raises their onValueChanged
        // events, so any handlers wired to these controls also run while the settings load.
        AntialiasingToggleButton.isOn = SaveFileManager.GetBoolAtIndex(SaveFileConstants.SAVECONSTS.SETTINGS_GRAPHICS_ANTIALIASING);
        BloomToggleButton.isOn = SaveFileManager.GetBoolAtIndex(SaveFileConstants.SAVECONSTS.SETTINGS_GRAPHICS_BLOOM);
        ContrastToggleButton.isOn = SaveFileManager.GetBoolAtIndex(SaveFileConstants.SAVECONSTS.SETTINGS_GRAPHICS_CONTRAST);
        VignetteToggleButton.isOn = SaveFileManager.GetBoolAtIndex(SaveFileConstants.SAVECONSTS.SETTINGS_GRAPHICS_VIGNETTE);
        FullscreenToggleButton.isOn = SaveFileManager.GetBoolAtIndex(SaveFileConstants.SAVECONSTS.SETTINGS_FULLSCREEN);
        ResolutionDropdown.value = SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SETTINGS_RESOLUTION);
        LanguageDropdown.value = SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SETTINGS_LANGUAGE);
        GameModeDropdown.value = SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PRESET_MODE);

        AudioSoundEffectsSlider.value = SaveFileManager.GetFloatAtIndex(SaveFileConstants.SAVECONSTS.SETTINGS_VOLUME_SOUND);
        AudioMusicSlider.value = SaveFileManager.GetFloatAtIndex(SaveFileConstants.SAVECONSTS.SETTINGS_VOLUME_MUSIC);
    }

    private void SetCameraEffects()
    {
        // Each GetComponent must find its effect on MainCam; a missing component gives null, and
        // the enabled assignment then throws.
        MainCam.gameObject.GetComponent<Antialiasing>().enabled = SaveFileManager.GetBoolAtIndex(SaveFileConstants.SAVECONSTS.SETTINGS_GRAPHICS_ANTIALIASING);
        MainCam.gameObject.GetComponent<BloomOptimized>().enabled = SaveFileManager.GetBoolAtIndex(SaveFileConstants.SAVECONSTS.SETTINGS_GRAPHICS_BLOOM);
        MainCam.gameObject.GetComponent<ContrastEnhance>().enabled = SaveFileManager.GetBoolAtIndex(SaveFileConstants.SAVECONSTS.SETTINGS_GRAPHICS_CONTRAST);
        MainCam.gameObject.GetComponent<VignetteAndChromaticAberration>().enabled = SaveFileManager.GetBoolAtIndex(SaveFileConstants.SAVECONSTS.SETTINGS_GRAPHICS_VIGNETTE);
    }

    public void ToggleSettingsValue(string valuename)
    {
        // Names other than the five cases store nothing, yet the effects are still reapplied and,
        // outside PS4, the save is written.
        switch (valuename)
        {
            case "Antialiasing":
                SaveFileManager.SetBoolAtIndex(AntialiasingToggleButton.isOn, SaveFileConstants.SAVECONSTS.SETTINGS_GRAPHICS_ANTIALIASING);
                break;
            case "Bloom":
                SaveFileManager.SetBoolAtIndex(BloomToggleButton.isOn, SaveFileConstants.SAVECONSTS.SETTINGS_GRAPHICS_BLOOM);
                break;
            case "Contrast":
                SaveFileManager.SetBoolAtIndex(ContrastToggleButton.isOn, SaveFileConstants.SAVECONSTS.SETTINGS_GRAPHICS_CONTRAST);
                break;
            case "Vignette":
                SaveFileManager.SetBoolAtIndex(VignetteToggleButton.isOn, SaveFileConstants.SAVECONSTS.SETTINGS_GRAPHICS_VIGNETTE);
                break;
            case "Fullscreen":
                SaveFileManager.SetBoolAtIndex(FullscreenToggleButton.isOn, SaveFileConstants.SAVECONSTS.SETTINGS_FULLSCREEN);
                break;
            default:
                break;
        }

        // Reapplied after every toggle so the camera matches the save at once; only the four image
        // effects are set here, not fullscreen.
        SetCameraEffects();

        // On PS4 the save is not written here.
        if (!LorvaTec.Platform.BuildParameters.IsRunningOnPS4)
        {
            SaveGame();
        }
    }

    public void SetLanguage(int index)
    {
        SaveFileManager.SetIntAtIndex(index, SaveFileConstants.SAVECONSTS.SETTINGS_LANGUAGE);

        if (!BuildParameters.IsRunningOnPS4)
        {
            SaveGame();
        }
    }

    public void SetVolume(int sliderindex) // Sets the volume of music or sound effects (0 = sound, 1 = music)
    {
        // Indexes other than 0 and 1 store nothing, but outside PS4 they still trigger a save.
        switch (sliderindex)
        {
            case 0:
                SaveFileManager.SetFloatAtIndex(AudioSoundEffectsSlider.value, SaveFileConstants.SAVECONSTS.SETTINGS_VOLUME_SOUND);
                break;
            case 1:
                SaveFileManager.SetFloatAtIndex(AudioMusicSlider.value, SaveFileConstants.SAVECONSTS.SETTINGS_VOLUME_MUSIC);
                break;
        }

        if (!BuildParameters.IsRunningOnPS4)
        {
            SaveGame();
        }
    }

    public void SaveGame() // Saves the game
    {
        SaveFileManager.SaveGame();
    }

    public void ClearData()
    {
        // Resetting the static flag makes the next main menu load show the title screen and repeat
        // the first-load player setup in Start.
        GameIsInitialized = false;
        SaveFileManager.ClearSaveData();
        LocaManager.GLOBALCURRENTLOCAFILE = null;
    }

    public void DEBUG_CheckShopAchievements()
    {
        AchievementManager.CheckShopItems();
    }

    /// <summary>
    /// Grows the target by 0.02 per axis ten times, with each wait taking about 0.01 s of scaled
    /// time and at least one frame, then shrinks it the same way. From a scale of 1 it peaks at
    /// 1.2, and with timeScale 0 the pulse does not advance. The final assignment snaps it to
    /// exactly one, undoing float drift and any overlap between pulses started on the same object.
    /// </summary>
    public IEnumerator UIObjectPopUpAnimation(GameObject target)
    {

        for (int i = 0; i < 10; ++i)
        {
            target.transform.localScale += (Vector3.one * 0.02f);
            yield return new WaitForSeconds(0.01f);
        }

        for (int i = 0; i < 10; ++i)
        {
            target.transform.localScale -= (Vector3.one * 0.02f);
            yield return new WaitForSeconds(0.01f);
        }

        target.transform.localScale = Vector3.one;
        yield return null;
    }
}
