/*
 * Runs one shop round. Start reads the mode from the save file, picks the single-player or co-op
 * map, sets the time limit and customer goal, and starts the GameTimer coroutine. Each frame,
 * Update toggles the pause menu and time scale, blocks player movement while paused, starts the
 * music fade and final beeps near the end, and cuts the timer short when the customer goal is met.
 * When the countdown ends, GameTimer shows the results screen, switches off gameplay objects,
 * saves money and tutorial state, and checks achievements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GamePlayManager : MonoBehaviour
{
    [Header("Graphics")]
    public GameObject Menu;
    public Text[] MoneyTexts;
    public Text[] TotalMoneyTexts;
    public Slider ExpSlider;
    public Text[] LevelTexts;
    public Text[] TimeSecoundsTexts;
    public GameObject TimePanel;
    public GameObject CustomerCountPanel;
    public GameObject ResultsScreen;
    public Text[] CustomerCountTexts;
    public Text[] NeededCustomerCountTexts;
    public Slider MoodSlider;
    public GameObject StoryProgressElement;
    public SpriteRenderer[] CrystalSphereDecorationSprites;

    public Button OkButton;
    public bool UpdateGraphicsLive = true;

    [Header("Values")]
    public int Money;
    /// <summary>
    /// Holds the saved PLAYER_MONEY read in Start. The displays show it plus this round's Money,
    /// while SaveValues adds only Money to the save.
    /// </summary>
    private int TotalMoney;
    public int Exp;
    public int ExpNextLevel = 3;
    public int Level = 1;
    /// <summary>
    /// Counted down once per second by GameTimer. A value of -1 means no time limit and hides the
    /// time panel.
    /// </summary>
    public int TimeSecounds = 240;
    public int CustomersCount = 0;
    /* 0 - RegularStory - Time Based
     * 1 - RegularStory - Customer Based
     * 2 - Versus
     * 3 - Sandbox
     * -1 - Story/Custom */
    public int GameMode;
    /// <summary>
    /// 99999 serves as a goal that is never reached, and any value above 99 hides the customer
    /// panel.
    /// </summary>
    public int NeededCustomersCount = 10;

    public bool MoneyTipsFromSkill = false;
    public int MoneyTipsBonus = 0;

    public int MoneyEndBonus = 0;

    public int PlantGrowingBonus = 0;

    public int CandyMakingBonus = 0;

    public int LowerEnemySpawnBonusGhosts = 0;
    public int LowerEnemySpawnBonusSlimes = 0;
    public int LowerEnemySpawnBonusThieves = 0;

    public int LongerStayCustomersBonus = 0;

    public int FasterPotionBrewingBonus = 0;

    /// <summary>
    /// Averaged into MoodSlider at the end of the round; an empty list shows 0.
    /// </summary>
    public List<float> Moods;
    public VersusManager versusman;
    public GameObject VersusUI;

    [Header("Destroy Prefabs")]
    public GameObject GlassWaste;
    public GameObject FluidWaste;
    public GameObject DustWaste;
    public GameObject FruitWaste;

    [Header("Story")]
    public StoryManager StoryMan;

    [Header("Maps")]
    public GameObject SinglePlayerMap;
    public GameObject CoopPlayerMap;
    public bool isMultiplayer = false;

    /// <summary>
    /// These three flags make the music fade, the beeps and the forced end fire once each, since
    /// Update sees the triggering value on many frames.
    /// </summary>
    private bool MusicStartedFadingOut = false;
    private bool BeepsStarted = false;
    private bool CustomersCountReached = false;

    // Use this for initialization
    void Start ()
    {
        AchievementManager.CheckShopItems();

        SetCursorVisible(Menu.activeSelf);
        TotalMoney = SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_MONEY);

        // More than one enabled player slot counts as multiplayer.
        if (GameSettings.PlayersEnabled.Where(s => s == true).Count() > 1)
        {
            isMultiplayer = true;
        }

        GameMode = SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PRESET_MODE);
        Debug.Log("Gamemode: " + GameMode);
        //coop game modes
        if (GameMode != 2 && isMultiplayer)
        {
            // Versus (mode 2) always takes the single-player branch, even with several players.
            // The unused map is destroyed, not just hidden.
            Destroy(SinglePlayerMap);
            CoopPlayerMap.SetActive(true);
        }
        // singleplayer game modes
        else
        {
            SinglePlayerMap.SetActive(true);
            Destroy(CoopPlayerMap);
        }

        switch (GameMode)
        {
            // Untimed, ending after 10 customers. This is the only mode here that leaves the
            // customer panel visible.
            case -1:
                TimeSecounds = -1;
                NeededCustomersCount = 10;
                break;
            case 0:
                // StageTimes is zero-based, so stage 1 uses StageTimes[0]. At stage 0 the current
                // TimeSecounds is kept.
                if (StoryManager.CurrentStage > 0)
                {
                    TimeSecounds = GameSettings.StageTimes[StoryManager.CurrentStage - 1];
                }
                NeededCustomersCount = 99999;
                StoryProgressElement.SetActive(true);
                break;
            case 1:
                if (StoryManager.CurrentStage > 0)
                {
                    TimeSecounds = GameSettings.StageTimes[StoryManager.CurrentStage - 1];
                }
                NeededCustomersCount = 99999;
                StoryProgressElement.SetActive(true);
                break;
            case 3:
                TimeSecounds = -1;
                NeededCustomersCount = 99999;
                StoryProgressElement.SetActive(false);
                break;
            case 2:
                TimeSecounds = -1;
                NeededCustomersCount = 99999;
                VersusUI.SetActive(true);
                versusman.InitVersusMode();
                StoryProgressElement.SetActive(false);
                break;

            default:
                break;
        }
        if (TimeSecounds == -1)
        {
            TimePanel.SetActive(false);
        }
        if (NeededCustomersCount > 99)
        {
            CustomerCountPanel.SetActive(false);
        }

        // GameTimer reapplies the stage time and forces -1 for modes 2 and 3 before it starts
        // counting.
        StartCoroutine(GameTimer());
    }
	
	// Update is called once per frame
	void Update ()
    {

        if (UpdateGraphicsLive)
            UpdateGraphics();

        // Ignored while the results screen or a tutorial is showing, so the menu cannot reopen
        // once the round has ended.
        if (Input.GetKeyDown(KeyCode.Escape) && !ResultsScreen.activeSelf && !TutorialManager.TutorialIsActive)
        {
            Menu.SetActive(!Menu.activeSelf);
            SetCursorVisible(Menu.activeSelf);
        }

        if (Input.GetKeyDown("joystick button 7") && !ResultsScreen.activeSelf && !TutorialManager.TutorialIsActive)
        {
            Menu.SetActive(!Menu.activeSelf);
            SetCursorVisible(Menu.activeSelf);

            // Quit is selected first and Resume second, so when both exist, Resume ends up
            // selected.
            GameObject quitButton = GameObject.Find("QuitButton");
            if(quitButton != null)
                quitButton.GetComponent<Button>().Select();

            GameObject resumeButton = GameObject.Find("ResumeButton");
            if (resumeButton != null)
                resumeButton.GetComponent<Button>().Select();
        }

        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
        {
            player.GetComponent<PlayerController>().CanMove = !Menu.activeSelf;
        }

        // During a tutorial, the time scale is left unchanged here.
        if (!TutorialManager.TutorialIsActive)
        {
            if (Menu.activeSelf)
                Time.timeScale = 0;
            else
                Time.timeScale = 1;
        }

        // The equality tests fire only when the counter reads exactly 10 or 5 seconds. Untimed
        // rounds sit at -1 and never trigger them.
        if (!MusicStartedFadingOut && TimeSecounds == 10)
        {
            MusicStartedFadingOut = true;
            StartCoroutine(FadeMusicOut());
        }

        if (!BeepsStarted && TimeSecounds == 5)
        {
            BeepsStarted = true;
            StartCoroutine(StartBeeps());
        }

        // ForceEndGame sets the timer to 1, so GameTimer ends the round after its next one-second
        // tick. With the 99999 goals this branch is never reached.
        if (CustomersCount == NeededCustomersCount && !CustomersCountReached)
        {
            CustomersCountReached = true;
            ForceEndGame();
        }
    }

    public void SetCursorVisible(bool state)
    {
        Cursor.visible = state;
    }

    #region Update Graphics

    /// <summary>
    /// Index 0 of TotalMoneyTexts is skipped because GameTimer counts that text up on the results
    /// screen. The others show the total plus round money, with the round's share in parentheses.
    /// </summary>
    public void UpdateGraphics()
    {
        foreach (var moneytext in TotalMoneyTexts)
        {
            if (moneytext != TotalMoneyTexts[0])
                moneytext.text = MathFormat.IntThousandSeparator(TotalMoney + Money) + " (+" + MathFormat.IntThousandSeparator(Money) + ")";
        }

        if (GameMode == -1)
        {
            foreach (var text in NeededCustomerCountTexts)
            {
                text.text = CustomersCount + "/" + NeededCustomersCount;
            }
        }
    }
    #endregion

    public void AddMoney(int value)
    {
        Money += value;
    }

    public void AddExp(int value)
    {
        Exp += value;
    }

    /// <summary>
    /// Re-reads both saved counters and adds this round's Money to each. Calling it twice in a
    /// round would count the money twice; GameTimer calls it once.
    /// </summary>
    public void SaveValues()
    {
        SaveFileManager.SetIntAtIndex(SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_MONEY) + Money, SaveFileConstants.SAVECONSTS.PLAYER_MONEY);
        SaveFileManager.SetIntAtIndex(SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_MONEY_TOTAL) + Money, SaveFileConstants.SAVECONSTS.PLAYER_MONEY_TOTAL);
        SaveFileManager.SaveGame();
    }

    public void ForceEndGame()
    {
        TimeSecounds = 1;
    }

    IEnumerator GameTimer()
    {
        if (StoryManager.CurrentStage > 0)
        {
            this.TimeSecounds = GameSettings.StageTimes[StoryManager.CurrentStage - 1];
        }

        if (GameMode == 2 || GameMode == 3)
        {
            this.TimeSecounds = -1;
        }

        Debug.Log("Game Time: " + this.TimeSecounds);


        // Loops while time is left or the round is untimed. An untimed round stays here until
        // ForceEndGame sets the counter to 1, which the next tick brings to 0.
        while (TimeSecounds > 0 || TimeSecounds == -1)
        {
            foreach (var text in TimeSecoundsTexts)
                text.text = MathFormat.TimerMMSS(TimeSecounds);

            yield return new WaitForSeconds(1);

            // The counter does not fall while the menu is open.
            if (TimeSecounds != -1 && !Menu.activeSelf)
                TimeSecounds--;
        }

        foreach (var text in TimeSecoundsTexts)
            text.text = MathFormat.TimerMMSS(0);

        SetCursorVisible(true);
        // give end bonus
        if (CustomersCount > 0)
        {
            // Adds a flat 1 when MoneyEndBonus is positive and at least one customer came,
            // whatever the bonus value.
            if (MoneyEndBonus > 0)
            {
                AddMoney(1);
            }
        }

        // bonus for playing with prof kid costume
        foreach (int skin in GameSettings.PlayerCharacterSkins)
        {
            // Each entry equal to 3 adds 1 Exp, so two such entries add 2.
            if (skin == 3)
            {
                AddExp(1);
            }
        }

        // The three count-ups each last 1 second and start at 0.5, 1.5 and 2.5 seconds, so they
        // play one after another. The last one runs from the old saved total to the new one.
        FindObjectOfType<UIAnimationManager>().EnableUIObject(ResultsScreen);

        FindObjectOfType<UIAnimationManager>().CountNumberTextUp(CustomerCountTexts[0], 0, CustomersCount, 1f, 0.5f);
        FindObjectOfType<UIAnimationManager>().CountNumberTextUp(MoneyTexts[0], 0, Money, 1f, 1.5f);
        FindObjectOfType<UIAnimationManager>().CountNumberTextUp(TotalMoneyTexts[0], TotalMoney, TotalMoney + Money, 1f, 2.5f);

        // Keeps the OK button locked until the count-ups finish; EnableButtonWithDelay also sets
        // the time scale to 0.
        StartCoroutine(EnableButtonWithDelay(0.5f));
        GameObject.Find("OkButton").GetComponent<Button>().Select();

        AudioManager.PlaySound(AudioManager.SOUNDTYPE.TimerEnd);

        //end the game by just deactivating the objects in the scene
        foreach (var player in GameObject.FindGameObjectsWithTag("Player"))
        {
            player.SetActive(false);
        }
        foreach (var script in FindObjectsOfType<NPCSpawnManager>())
        {
            script.gameObject.SetActive(false);
        }
        foreach (var script in FindObjectsOfType<NPCController>())
        {
            script.gameObject.SetActive(false);
        }
        foreach (var script in FindObjectsOfType<CustomerController>())
        {
            script.gameObject.SetActive(false);
        }
        foreach (var script in FindObjectsOfType<ObjectController>())
        {
            // Object controllers stay active, but their coroutines are stopped and the component
            // is disabled.
            script.StopAllCoroutines();
            script.enabled = false;
        }
        FindObjectOfType<CustomerManager>().gameObject.SetActive(false);

        if (Moods.Count > 0)
        {
            MoodSlider.value = Moods.Average();
        }
        else
        {
            MoodSlider.value = 0f;
        }

        // Only the two story modes pass this round's money to the StoryManager for the stage
        // check.
        if (GameMode == 0 || GameMode == 1)
        {
            StoryMan.CurrentMoney = this.Money;
            StoryMan.CheckStageCondition(StoryManager.CurrentStage);
        }

        // Save Tutorials
        TutorialManager.SaveTutorialStates();

        // Saving comes before the achievement checks so that CheckTotalMoney reads a
        // PLAYER_MONEY_TOTAL that already includes this round.
        SaveValues();

        AchievementManager.UnlockAchievement(AchievementManager.ACHIEVEMENT.FirstDay); // first day in shop achi
        AchievementManager.CheckTotalMoney();
        AchievementManager.CheckSoldPotions();

        // StageMoneyGoals is zero-based like StageTimes, so index 11 holds stage 12's goal.
        if(StoryManager.CurrentStage == 12 && Money >= StoryMan.StageMoneyGoals[11]) // if final stage and money goal reached
        {
            // game is finished
            StoryManager.GameFinished = true;
        }

        yield return null;
    }

    /// <summary>
    /// Disables UpdateVolume on the audio manager, then lowers MusicSource.volume by 1% of
    /// MusicVolume every 0.1 seconds.
    /// </summary>
    IEnumerator FadeMusicOut()
    {
        AudioManager audioman = FindObjectOfType<AudioManager>();

        audioman.UpdateVolume = false;
        float volumeStep = audioman.MusicVolume * 0.01f;

        while (audioman.MusicVolume > 0f)
        {
            audioman.MusicSource.volume -= volumeStep;
            yield return new WaitForSeconds(0.1f);
        }

        audioman.MusicVolume = 0f;

        yield return null;
    }

    /// <summary>
    /// Started with 5 seconds left, it plays one beep per second, five in all, matching the last
    /// five ticks.
    /// </summary>
    IEnumerator StartBeeps()
    {
        for (int i = 0; i < 5; i++)
        {
            AudioManager.PlaySound(AudioManager.SOUNDTYPE.TimerBeep);
            yield return new WaitForSeconds(1f);
        }
        yield return null;
    }

    /// <summary>
    /// Locks the OK button and, after half a second, shows the cursor and sets the time scale to 0.
    /// It then waits until each count-up text parses to the value it is counting to, adds a
    /// realtime delay, and finally re-enables and selects the button.
    /// </summary>
    IEnumerator EnableButtonWithDelay (float delay)
    {
        OkButton.interactable = false;

        yield return new WaitForSeconds(0.5f);

        Cursor.visible = true;
        Time.timeScale = 0;

        while (CustomersCount != int.Parse(CustomerCountTexts[0].text) || Money != int.Parse(MoneyTexts[0].text) || TotalMoney + Money != int.Parse(TotalMoneyTexts[0].text))
        {
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSecondsRealtime(delay);

        OkButton.interactable = true;
        OkButton.Select();

        yield return null;
    }
}
