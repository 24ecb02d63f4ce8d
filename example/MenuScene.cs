// The MainMenu scene (build index 0) as the editor holds it: the title, the lobby with its four
// players, the shop, stage select, settings, gift codes and the end screen on one canvas, the
// managers on "MenuManager" and the lobby's preview players under "PlayerCharacters".
using System;
using LorvaTec.Platform;
using LorvaTec.Platform.PS4;
using LorvaTec.PotionPartyCustom;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Example.Build;
using SAVE = SaveFileConstants.SAVECONSTS;

namespace Example
{
    public static partial class Scenes
    {
        // The stock of each station and decoration card; the stage unlocks one more per unit.
        private static readonly int[] ShopObjectStock = { 3, 2, 2, 3, 2, 1, 2, 2, 3, 3 };
        /// <summary>
        /// Indexed like the decoration cards below; any value above 1 also gives the card a price
        /// increase factor of 1.5.
        /// </summary>
        private static readonly int[] ShopDecorationStock = { 1, 1, 2, 1, 1, 1, 2, 1, 2, 1 };

        private static void MainMenu()
        {
            // Common returns the camera and hands out the AudioManager, both shared by everything
            // built below.
            Camera cam = Common(out AudioManager audio);

            // ---------- managers ----------
            GameObject mgr = Obj("MenuManager");
            // Added before MenuManager so its own Start (which looks up the preview players) runs
            // before MenuManager.Start hides PlayerCharacters on the title screen.
            mgr.AddComponent<PlayerInputManager>();
            MenuManager menu = mgr.AddComponent<MenuManager>();
            // All the managers share the single "MenuManager" object, so GetComponent lookups
            // between them find each other there.
            GameSettings settings = mgr.AddComponent<GameSettings>();
            StoryManager story = mgr.AddComponent<StoryManager>();
            mgr.AddComponent<GamepadManager>();
            GamepadMenuManager pad = mgr.AddComponent<GamepadMenuManager>();
            TooltipManager tips = mgr.AddComponent<TooltipManager>();
            UIAnimationManager anim = mgr.AddComponent<UIAnimationManager>();
            GiftCodeManager gift = mgr.AddComponent<GiftCodeManager>();
            MenuPlatformManager platform = mgr.AddComponent<MenuPlatformManager>();
            mgr.AddComponent<InitPlatform>();
            mgr.AddComponent<TutorialManager>().SoftTutorials = new GameObject[0];
            mgr.AddComponent<IgnoreTouchpadMousePS4>();
            // The achievement manager gets its own root object instead of joining "MenuManager".
            Obj("AchievementManager").AddComponent<AchievementManager>();
            menu.gamepadMenuManager = pad;
            menu.MainCam = cam;
            tips.HardToolTips = new[] { "@SkillToolTip0", "@SkillToolTip0", "@SkillToolTip0", "@SkillToolTip0", "@SkillToolTip0" };
            tips.SkillVarToolTips = new string[10];
            // Entries run from "@SkillToolTip1" to "@SkillToolTip10".
            for (int i = 0; i < 10; i++) tips.SkillVarToolTips[i] = "@SkillToolTip" + (i + 1);

            // ---------- the lobby's preview players ----------
            GameObject chars = Obj("PlayerCharacters");
            PlayerManager players = chars.AddComponent<PlayerManager>();
            string[] faces = { "side", "down", "up" };
            players.SkinSprites = new Sprite[11 * 3];
            // Three faces per skin, so index s is skin s/3 facing faces[s%3]; s = 4 gives
            // "Skin1_down". Eleven skins give 33 sprites.
            for (int s = 0; s < players.SkinSprites.Length; s++) players.SkinSprites[s] = Spr("Skin" + s / 3 + "_" + faces[s % 3]);
            players.PlayerControllers = new PlayerController[4];
            for (int i = 0; i < 4; i++)
            {
                // Names are "Player", "Player2", "Player3" and "Player4", placed at x = -3, -1, 1
                // and 3.
                GameObject p = Obj(i == 0 ? "Player" : "Player" + (i + 1), chars.transform, -3f + 2f * i, 0f);
                // Passing false makes the body a solid box; only the item triggers below act as
                // triggers.
                Box(p, false);
                PlayerController pc = p.AddComponent<PlayerController>();
                // Player index and input preset both take the loop index, so player i starts on
                // preset i.
                pc.PlayerIndex = pc.InputPreset = i;
                pc.CanMove = false; // a preview in the lobby
                pc.CharacterSpriteRenderer = Rend(Obj("Sprite", p.transform), "Skin0_down");
                // Every preview starts with skin 0's three facings; the skin buttons in the lobby
                // change it.
                pc.CharacterSprites = new[] { players.SkinSprites[0], players.SkinSprites[1], players.SkinSprites[2] };
                pc.HoldingItemSlot = Obj("HoldingItemSlot", p.transform).transform;
                pc.HoldingItemSlot.localPosition = new Vector3(0, 1, 0);
                pc.PlayerItemTriggerSide = MenuTrigger("TriggerSide", p.transform, 0.7f, 0f);
                pc.PlayerItemTriggerDown = MenuTrigger("TriggerDown", p.transform, 0f, -0.7f);
                pc.PlayerItemTriggerUp = MenuTrigger("TriggerUp", p.transform, 0f, 0.7f);
                pc.TriggerIndicator = Obj("TriggerIndicator", p.transform, active: false);
                Rend(pc.TriggerIndicator, "TriggerIndicator");
                players.PlayerControllers[i] = pc;
            }
            // The menu holds the manager and its root object, which the start and back buttons
            // show and hide.
            menu.playermanager = players;
            menu.PlayerCharacters = chars;

            // ---------- canvas and panels ----------
            GameObject canvas = Ui("Canvas", null);
            canvas.AddComponent<Canvas>();
            Transform c = canvas.transform;
            menu.UI = canvas;
            GameObject title = Ui("TitleScreen", c);
            GameObject lobby = Ui("Lobby", c, false);
            GameObject ps4 = Ui("PS4Lobby", c, false);
            GameObject shop = Ui("Shop", c, false);
            GameObject stages = Ui("StageSelect", c, false);
            GameObject options = Ui("Settings", c, false);
            GameObject giftPanel = Ui("Gift", c, false);
            GameObject end = Ui("EndGame", c, false);
            GameObject video = Ui("Video", c, false);
            Img("VideoImage", video.transform, "Video");
            Text overlay = Label("Overlay", c);
            OverlayTextController overlayText = overlay.gameObject.AddComponent<OverlayTextController>();
            // The overlay starts with no text and "DEMO" as its demo text.
            overlayText.overlayText = ""; overlayText.demoText = "DEMO";
            menu.TitleScreenPanel = title; menu.LobbyPanel = lobby; menu.LobbyPanelPS4 = ps4;
            menu.ShopPanel = shop; menu.EndGamePanel = end; menu.VideoPanel = video;

            // A panel switch of the menu: from one panel to another, with the pad's back button of
            // the panel shown; sub-panels slide in through the UIAnimationManager.
            Button Nav(string name, Transform parent, GameObject from, GameObject to, Func<Button> back, UnityAction then = null)
                => Btn(name, parent, () => { from.SetActive(false); to.SetActive(true); pad.SetBackButton(back()); then?.Invoke(); });
            // A delegate rather than a value, so the back button is read when a Nav button is
            // clicked; that way buttons assigned later in this method are still picked up.
            Func<Button> toLobby = () => menu.LobbyBackButton;
            // Gives a listener that lets the UIAnimationManager enable the panel; Nav runs it
            // after the panel switch.
            UnityAction slideIn(GameObject panel) => () => anim.EnableUIObject(panel);

            // ---------- title ----------
            Transform t = title.transform;
            Image logo = Img("Logo", t, "LogoWindows");
            UIObjectAnimator logoPulse = logo.gameObject.AddComponent<UIObjectAnimator>();
            // Pulses the logo's scale by a factor of 0.05 at speed 0.5.
            logoPulse.DoScalePingPong = true; logoPulse.ScaleFactor = 0.05f; logoPulse.ScaleSpeed = 0.5f;
            ImageAnimator potion = Img("TitlePotion", t, "TitlePotion0").gameObject.AddComponent<ImageAnimator>();
            potion.UseSprites = potion.UseColorTypes = true;
            potion.Sprites = Sprs("TitlePotion", 3);
            // Three sprites paired with three colour types, stepping every 0.5 seconds.
            potion.ColorTypes = new[] { ColorManager.ColorType.Red, ColorManager.ColorType.Yellow, ColorManager.ColorType.Blue };
            potion.AnimationWaitTime = 0.5f;
            TextAnimator pressStart = Label("PressStart", t, "Press Start").gameObject.AddComponent<TextAnimator>();
            pressStart.Strings = new[] { "Press Start", "- Press Start -" };
            pressStart.AnimationWaitTime = 1f;
            GameObject steamLogo = Img("SteamLogo", t, "SteamLogo").gameObject;
            // Attaches the logo as a slave of a platform filter, so the logo follows its target
            // store list.
            DependsOnTargetPlatforms steamOnly = Ui("SteamOnly", t).AddComponent<DependsOnTargetPlatforms>();
            steamOnly.TargetPlatforms = new[] { TargetStorePlatform.STEAM };
            steamOnly.Slaves = new[] { steamLogo };
            GameObject ps4Hint = Label("PS4Hint", t, "Press X to start").gameObject;
            ps4Hint.SetActive(false);
            // On the listed platforms the hint is switched on through this rerouting component,
            // while it starts switched off.
            RerouteEnablingByPlatform ps4Only = Ui("PS4Only", t).AddComponent<RerouteEnablingByPlatform>();
            ps4Only.TargetPlatforms = new[] { TargetStorePlatform.PS4_SIEA, TargetStorePlatform.PS4_SIEE };
            ps4Only.Target = ps4Hint;
            // The order matters: the preview players are shown before LoadLobbyValues fills the
            // lobby, and the back button is set last so the pad returns to the title.
            Button start = Btn("StartButton", t, () =>
            {
                title.SetActive(false);
                lobby.SetActive(true);
                chars.SetActive(true);
                menu.LoadLobbyValues();
                pad.SetBackButton(menu.LobbyBackButton);
            });
            UIObjectAnimator startWobble = start.gameObject.AddComponent<UIObjectAnimator>();
            startWobble.DoRotatePingPong = true; startWobble.RotateAngle = 10f; startWobble.RotateSpeed = 5f;
            menu.PS4TitleStartButton = start;

            // ---------- lobby ----------
            Transform l = lobby.transform;
            // Undoes the start button step for step, and a null back button leaves the title
            // screen with none.
            menu.LobbyBackButton = Btn("BackButton", l, () =>
            {
                lobby.SetActive(false);
                title.SetActive(true);
                chars.SetActive(false);
                pad.SetBackButton(null);
            });
            Text money = Label("MoneyText", l, "0");
            Text level = Label("LevelText", l, "1");
            menu.StoryTitleTexts = new[] { Label("StoryTitle", l, "Story").gameObject };
            // One entry per player slot, filled by the loop below.
            menu.InputTexts = new Text[4]; menu.SkinTexts = new Text[4]; menu.SkillIconImages = new Image[4];
            menu.AddPlayerButtons = new Button[4]; menu.SkinSelectionButtons = new Button[4];
            menu.SkillIconSprites = new Sprite[12];
            menu.SkillIconSprites[0] = Spr("SkillIconLocked");
            // Index 0 is the locked icon, so skill k sits at index k+1; SkillIcon0 is at 1.
            for (int s = 1; s < 12; s++) menu.SkillIconSprites[s] = Spr("SkillIcon" + (s - 1));
            for (int i = 0; i < 4; i++)
            {
                // A copy per pass; the lambdas would otherwise share the loop variable and all see
                // 4 once the loop ends.
                int p = i;
                Transform g = Ui("Player" + (i + 1), l).transform;
                // Listeners run in order: the preset moves on first, then the label shows the new
                // one.
                Button input = Btn("InputButton", g, () => settings.NextInputPreset(p), () => menu.UpdatePlayerInputText(menu.InputTexts[p]));
                menu.InputTexts[i] = Label("InputText", input.transform);
                Button skin = Btn("SkinButton", g, () => settings.NextSkin(p), () => menu.UpdatePlayerSkinText(menu.SkinTexts[p]));
                menu.SkinTexts[i] = Label("SkinText", skin.transform);
                menu.SkinSelectionButtons[i] = skin;
                menu.SkillIconImages[i] = Img("SkillIcon", g, "SkillIcon0");
                // A player's controls show once the player joined.
                GameObject[] controls = { input.gameObject, skin.gameObject, menu.SkillIconImages[i].gameObject };
                foreach (GameObject go in controls) go.SetActive(false);
                // Set to null first so the listener below can refer to its own button when it
                // hides itself.
                Button add = null;
                add = Btn("AddPlayerButton", g, () =>
                {
                    // Enables the player in the settings before filling both labels and refreshing
                    // the skin previews, then shows the player's controls and hides the add
                    // button.
                    settings.EnablePlayer(p);
                    menu.UpdatePlayerInputText(menu.InputTexts[p]);
                    menu.UpdatePlayerSkinText(menu.SkinTexts[p]);
                    players.ShowSkinPreview();
                    foreach (GameObject go in controls) go.SetActive(true);
                    add.gameObject.SetActive(false);
                });
                menu.AddPlayerButtons[i] = add;
            }

            // ---------- PS4 lobby ----------
            Text ps4Money = Label("PS4MoneyText", ps4.transform, "0");
            Text ps4Level = Label("PS4LevelText", ps4.transform, "1");
            Label("PS4StartHint", ps4.transform, "Press OPTIONS to start");

            // ---------- shop ----------
            Transform sh = shop.transform;
            Text shopMoney = Label("ShopMoneyText", sh, "0");
            Text shopLevel = Label("ShopLevelText", sh, "1");
            // The same value feeds the lobby, shop and second lobby labels.
            menu.MoneyTexts = new[] { money, shopMoney, ps4Money };
            menu.SpecialMoneyTexts = new[] { level, shopLevel, ps4Level };
            GameObject tooltip = Ui("Tooltip", sh, false);
            tips.ToolTipObject = tooltip;
            tips.ToolTipText = Label("TooltipText", tooltip.transform);
            // Closing the tooltip is a plain button inside the tooltip object itself.
            Btn("CloseTooltipButton", tooltip.transform, tips.HideToolTip);
            GameObject list = Ui("ShopList", sh);
            ScrollRect scroll = list.AddComponent<ScrollRect>();
            scroll.verticalScrollbar = Ui("Scrollbar", list.transform).AddComponent<Scrollbar>();
            // The list's scrollbar starts at value 1.
            scroll.verticalScrollbar.value = 1f;
            GamepadScroller scroller = list.AddComponent<GamepadScroller>();
            scroller.target = scroll;
            // Hides any open tooltip before leaving, then reloads the lobby values so purchases
            // show in the lobby.
            menu.ShopBackButton = Btn("ShopBackButton", sh, () =>
            {
                tips.HideToolTip();
                shop.SetActive(false);
                lobby.SetActive(true);
                pad.SetBackButton(menu.LobbyBackButton);
                menu.LoadLobbyValues();
            });
            // Shows the list, hides the tooltip and resets the gamepad scroller.
            menu.ShopFocusButton = Btn("ShopFocusButton", sh, () =>
            {
                list.SetActive(true);
                tips.HideToolTip();
                scroller.ResetScroller();
            });
            Btn("DebugAchievementsButton", sh, menu.DEBUG_CheckShopAchievements);

            // One shop card: icon (with its MAX mark), price, count, buy button, lock panels and an
            // info button for its tooltip.
            ShopItemInfo Item(string name, Transform parent, SAVE save, int max, int price, float factor, int unlock, UnityAction info)
            {
                // Each card gets a CanvasGroup and an Image next to its ShopItemInfo, which takes
                // its save index, stock, price, factor and unlock level.
                GameObject go = Ui(name, parent);
                go.AddComponent<Image>();
                go.AddComponent<CanvasGroup>();
                ShopItemInfo it = go.AddComponent<ShopItemInfo>();
                it.ItemSaveIndex = save; it.MaximumStackCount = max; it.Price = price;
                it.IncreasePerBuyFactor = factor; it.UnlockLevel = unlock; it.menumanager = menu;
                Image icon = Img("Icon", go.transform, name);
                // The MAX mark is a child of the icon and starts hidden.
                Img("Max", icon.transform, "MaxMark").gameObject.SetActive(false);
                it.Images = new[] { icon };
                it.ImageColors = new[] { Color.white };
                // One sprite named after the card; stations with more stock and skins replace this
                // below.
                it.ImageSprites = new[] { Spr(name) };
                it.MaxColor = new Color(1f, 0.85f, 0.3f);
                it.ItemSoldOutButtonBackground = Spr("ItemSoldOutButton");
                it.ItemSoldOutButtonColor = Color.gray;
                it.PriceTexts = new[] { Label("Price", go.transform) };
                it.CountTexts = new[] { Label("Count", go.transform) };
                it.BuyButton = Btn("BuyButton", go.transform, it.BuyItem);
                it.LockedPanel = Ui("Locked", go.transform);
                it.UnlockLevelText = Label("Level", it.LockedPanel.transform);
                it.SoldOutPanel = Ui("SoldOut", go.transform, false);
                it.needLockPanel = Ui("NeedLock", go.transform, false);
                // Both fields share the same empty array.
                it.StackObjects = it.SetActiveAverBuy = new GameObject[0];
                it.MultipleToolTopEntries = new string[0];
                Btn("InfoButton", go.transform, info);
                return it;
            }

            // Stations: the counts the shop achievement asks for are the stock of each.
            Transform objects = Ui("Objects", list.transform).transform;
            int[] objPrice = { 50, 80, 100, 60, 150, 200, 120, 180, 90, 300 };
            int[] objLevel = { 1, 1, 2, 2, 3, 4, 5, 6, 7, 8 };
            string[] objTips = { "@ShopPlant", "@ShopMortar", "@ShopBrewingStand", "@ShopFlaskBox", "@ShopFurnace", "@ShopChest",
                "@ShopCandyMaker", "@ShopColorInverter", "@ShopWateringCan", "@ShopWell" };
            for (int i = 0; i < 10; i++)
            {
                string tip = objTips[i];
                // The factor is 1.5 only for stock above 1 and an even index: station 0 (stock 3)
                // and station 2 (stock 2) get 1.5, station 1 (stock 2, odd) and station 5 (stock
                // 1) get 0.
                ShopItemInfo it = Item("Object" + i, objects, SAVE.SHOP_OBJECT_0 + i, ShopObjectStock[i], objPrice[i], ShopObjectStock[i] > 1 && i % 2 == 0 ? 1.5f : 0f,
                    objLevel[i], () => tips.ShowToolTip(tip));
                if (ShopObjectStock[i] > 1)
                {
                    // One picture per stock left, index 0 the sold-out one.
                    it.useMultipleUnlockGraphics = true;
                    // Stock + 1 pictures, named "ObjectN_0" on; station 0 with stock 3 gets
                    // Object0_0 to Object0_3.
                    it.ImageSprites = Sprs("Object" + i + "_", ShopObjectStock[i] + 1);
                }
                if (i == 9)
                {
                    // The well needs more watering cans than wells bought.
                    it.needsOtherSaveIndex = true;
                    // The card is checked against the count saved under SHOP_OBJECT_8.
                    it.needSaveIndex = SAVE.SHOP_OBJECT_8;
                    Label("NeedText", it.needLockPanel.transform, "Needs Object8");
                }
            }

            Transform decorations = Ui("Decorations", list.transform).transform;
            int[] decoPrice = { 100, 120, 150, 150, 180, 200, 220, 250, 280, 300 };
            string[] decoTips = { "@DecorationTips", "@DecorationGoldAtEnd", "@DecorationFasterCustomers", "@DecorationFasterPlants",
                "@DecorationFasterCandy", "@DecorationLongerStayCustomers", "@DecorationPotionBrewing", "@DecorationLowerEnemySpawnGhosts",
                "@DecorationLowerEnemySpawnSlimes", "@DecorationLowerEnemySpawnThieves" };
            for (int i = 0; i < 10; i++)
            {
                string tip = decoTips[i];
                // Integer division gives the unlock levels 2, 2, 3, 4, 4, 5, 6, 6, 7, 8 for
                // decorations 0 to 9.
                Item("Decoration" + i, decorations, SAVE.SHOP_DECORATION_0 + i, ShopDecorationStock[i], decoPrice[i], ShopDecorationStock[i] > 1 ? 1.5f : 0f,
                    2 + i * 2 / 3, () => tips.ShowToolTip(tip));
            }

            // Skills and skins sit in slots: a purchase refreshes every slot's first child. A slot's
            // frame stays when its sold-out skin removes itself.
            Transform skills = Ui("Skills", list.transform).transform;
            int[] skillMax = { 3, 4, 4, 5, 5, 3, 4, 3, 5 };
            for (int n = 1; n <= 9; n++)
            {
                // Slot numbers start at 1, while save index, price and the max table count from 0.
                int index = n - 1;
                Transform slot = Ui("Slot" + n, skills).transform;
                // Prices rise by 20 per skill, from 100 for Skill1 to 260 for Skill9; the unlock
                // level equals the slot number.
                ShopItemInfo it = Item("Skill" + n, slot, SAVE.SHOP_SKILL_1 + index, skillMax[index], 100 + 20 * index, 1.5f, n,
                    () => tips.ShowSkillVariableToolTip(index));
                it.isSkill = true;
                // The frame is added after the card, so the card stays the slot's first child.
                Img("Frame", slot, "SlotFrame");
            }

            Transform skins = Ui("Skins", list.transform).transform;
            int[] skinPrice = { 50, 100, 100, 200, 200, 300, 300, 300, 300, 300 };
            for (int n = 1; n <= 10; n++)
            {
                int index = n - 1;
                Transform slot = Ui("SkinSlot" + n, skins).transform;
                // Save indexes start one above PLAYER_SKIN_0; unlock levels come out as 1 for
                // skins 1 to 4, 3 for 5 to 8 and 5 for 9 and 10.
                ShopItemInfo it = Item("Skin" + n, slot, SAVE.PLAYER_SKIN_0 + n, 1, skinPrice[index], 0f, 1 + index / 4 * 2,
                    () => tips.ShowSkillVariableToolTip(index));
                it.isSkin = true;
                // A skin card shows the skin's down-facing sprite.
                it.ImageSprites = new[] { Spr("Skin" + n + "_down") };
                Img("Frame", slot, "SlotFrame");
            }

            // ---------- stage select ----------
            Transform st = stages.transform;
            Button stageBack = Nav("StageBackButton", st, stages, lobby, toLobby);
            for (int n = 1; n <= 12; n++)
            {
                // A copy per pass, so each button keeps its own stage number.
                int stage = n;
                Transform entry = Ui("Stage" + n, st).transform;
                StageItemInfo info = entry.gameObject.AddComponent<StageItemInfo>();
                info.StageLevel = n;
                // The story stage is set before the scene named after the number ("1" to "12") is
                // loaded.
                info.StageButton = Btn("Button", entry, () => story.SetCurrentStage(stage), () => menu.LoadSceneWithName(stage.ToString()));
                Label("Label", info.StageButton.transform, "Stage " + n);
                info.TimeTexts = new[] { Label("Time", entry) };
                info.LockScreen = Ui("Locked", entry);
                Label("Level", info.LockScreen.transform, "Lv." + n);
            }

            // ---------- settings ----------
            Transform o = options.transform;
            Button optionsBack = Nav("SettingsBackButton", o, options, lobby, toLobby);
            // The toggle's bool is ignored; the object name is what tells ToggleSettingsValue
            // which setting to flip.
            Toggle Setting(string name) => Tog(name, o, on => menu.ToggleSettingsValue(name));
            menu.AntialiasingToggleButton = Setting("Antialiasing");
            menu.BloomToggleButton = Setting("Bloom");
            menu.ContrastToggleButton = Setting("Contrast");
            menu.VignetteToggleButton = Setting("Vignette");
            menu.FullscreenToggleButton = Setting("Fullscreen");
            // The slider value is ignored too: sound calls SetVolume(0) and music SetVolume(1).
            menu.AudioSoundEffectsSlider = Sld("SoundVolume", o, 1f, v => menu.SetVolume(0));
            menu.AudioMusicSlider = Sld("MusicVolume", o, 1f, v => menu.SetVolume(1));
            // The resolution dropdown gets no listener here.
            menu.ResolutionDropdown = Drop("Resolution", o, new[] { "1280x720", "1600x900", "1920x1080" });
            menu.GameModeDropdown = Drop("GameMode", o, new[] { "Story (time)", "Story (customers)", "Versus", "Sandbox" }, settings.SetGameMode);
            menu.LanguageDropdown = Drop("Language", o, new[] { "English", "German" }, menu.SetLanguage);

            // ---------- gift codes ----------
            Transform gp = giftPanel.transform;
            // Unlike the stage and settings back buttons, this one also reloads the lobby values.
            Button giftBack = Nav("GiftBackButton", gp, giftPanel, lobby, toLobby, menu.LoadLobbyValues);
            gift.CodeInputField = Ui("GiftCodeInput", gp).AddComponent<InputField>();
            gift.MatchingText = Label("GiftCodeResult", gp);
            // The lobby values are reloaded after the check, so the money and level labels show
            // anything a code added.
            Btn("RedeemButton", gp, gift.CheckGiftCodes, menu.LoadLobbyValues);

            // ---------- end of the story ----------
            Label("EndGameText", end.transform, "The End");
            // Kept on the menu and returns to the lobby, with the lobby values reloaded.
            menu.EndGameButton = Nav("EndGameButton", end.transform, end, lobby, toLobby, menu.LoadLobbyValues);

            // ---------- lobby buttons ----------
            Nav("ShopButton", l, lobby, shop, () => menu.ShopBackButton, () => pad.FocusButton(menu.ShopFocusButton));
            Nav("StagesButton", l, lobby, stages, () => stageBack, slideIn(stages));
            menu.StartGameButton = Btn("StartGameButton", l, () => menu.TryForceStartWithoutStory("12"));
            Nav("SettingsButton", l, lobby, options, () => optionsBack, slideIn(options));
            Nav("GiftButton", l, lobby, giftPanel, () => giftBack, slideIn(giftPanel));
            // Quit and website buttons are kept in locals, since the console hide list below
            // refers to them.
            Button quit = Btn("QuitButton", l, menu.QuitGame);
            Button website = Btn("WebsiteButton", l, () => menu.OpenWebsite("https://example.com/potion-shop"));
            // The data is cleared first, then build index 0 (this scene) is loaded again.
            Btn("ClearDataButton", l, menu.ClearData, () => PlatformManager.Instance.LoadScene(0, false));
            Button hint = Btn("ShopTutorialIcon", l);
            // The component is added first, and its method then becomes the button's only
            // listener.
            hint.onClick.AddListener(hint.gameObject.AddComponent<ShopTutorialIcon>().DeactivateTutorialIcon);

            // ---------- platform differences ----------
            platform.dependsOnTargetPlatforms = steamOnly;
            platform.platformGraphicsEntries = new[]
            {
                new PlatformGraphicsEntry
                {
                    name = "Logo", target = logo, platformSprites = new[]
                    {
                        new PlatformSprite { platform = GameSettings.Platform.Windows, sprite = Spr("LogoWindows") },
                        new PlatformSprite { platform = GameSettings.Platform.PS4, sprite = Spr("LogoPS4") },
                    },
                },
            };
            // Consoles have no quit button and no website link.
            var hide = new System.Collections.Generic.List<PlatformGameObject>();
            // Two entries per console, so four consoles give eight entries.
            foreach (GameSettings.Platform console in new[] { GameSettings.Platform.PS4, GameSettings.Platform.XBoxOne,
                GameSettings.Platform.SeriesX, GameSettings.Platform.NintendoSwitch })
            {
                hide.Add(new PlatformGameObject { targetObject = quit.gameObject, platform = console });
                hide.Add(new PlatformGameObject { targetObject = website.gameObject, platform = console });
            }
            platform.platformObjectsToHide = hide.ToArray();
            // An empty array rather than none, so there is always a list to go through.
            platform.platformObjectsToShow = new PlatformGameObject[0];
        }

        /// <summary>
        /// A trigger in front of a player, at a local offset.
        /// </summary>
        private static PlayerItemTrigger MenuTrigger(string name, Transform player, float x, float z)
        {
            // Obj parents without keeping the world position, so the local offset set next is
            // relative to the player.
            GameObject go = Obj(name, player);
            go.transform.localPosition = new Vector3(x, 0f, z);
            // Box's default makes this a trigger, unlike the player's own solid box.
            Box(go);
            return go.AddComponent<PlayerItemTrigger>();
        }
    }
}
