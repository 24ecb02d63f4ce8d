/*
 * Drives the title screen, the lobby and its panels through the same Game driver used for play: it
 * clicks buttons, sets toggles, sliders and dropdowns, and types text. Results are checked in dump
 * lines, saved keys and static fields such as the EngineHost records of quit requests, opened
 * links and errors. Save values are passed straight to the Game constructor, or through With(...)
 * where a stage is entered. Shared command arrays reach the lobby, re-enter stage 1 and quit a
 * stage back to the menu. One test starts the built game as a separate dotnet process in demo
 * mode, with its own temporary save folder, and reads its console output.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class MenuTests
    {
        /// <summary>
        /// This relies on Line giving an empty string when no object of that name is found under
        /// the parent.
        /// </summary>
        private static bool Shown(Game game, string parent, string name) => game.Line(parent, name) != "";

        private static readonly string[] Lobby = { "click TitleScreen/StartButton" };
        /// <summary>
        /// This leaves a running stage through the pause menu. MenuTests' stage test sees the scene
        /// still "1" 0.5 s after quitting, MainMenu by 1.1 s and the fade fully clear by 2.1 s, so
        /// 2.1 s ends with the lobby usable.
        /// </summary>
        private static readonly string[] BackFromStage = { "key Escape", "click PauseMenu/QuitButton", "seconds 2.1" };

        /// <summary>
        /// A new array is built on each call. The three frames are needed because Stage1 first
        /// loads the Loading scene.
        /// </summary>
        private static string[] Stage1Again() => new[] { "click Lobby/StagesButton", "click Stage1/Button", "frames 3" };

        [Fact]
        public void TitleLeadsToTheLobbyWithSavedValuesAndPlayers()
        {
            using var game = new Game("PLAYER_MONEY=12345", "PLAYER_SHOP_LEVEL=3");
            Assert.True(Shown(game, "Canvas", "TitleScreen"));
            Assert.False(Shown(game, "Canvas", "Lobby"));
            game.Do(Lobby);
            // Saved money is shown with a thousands separator: 12345 becomes "12,345".
            Assert.StartsWith("MoneyText text=\"12,345\"", game.Line("Lobby", "MoneyText"));
            Assert.StartsWith("LevelText text=\"3\"", game.Line("Lobby", "LevelText"));
            // Adding Player2 gives it the "Arrows + Return" input and saves both the enabled flag
            // and input preset 1.
            game.Do("click Lobby/Player2/AddPlayerButton");
            Assert.Equal("InputText text=\"Arrows + Return\"", game.Line("Lobby/Player2", "InputText"));
            Assert.Equal("1", game.Saved()["PRESET_PLAYER_ENABLED_2"]);
            Assert.Equal("1", game.Saved()["PRESET_INPUT_PLAYER_2"]);
            game.Do("click Lobby/SettingsButton");
            // With no shop level in the save, only the two story modes are offered; at level 11
            // Versus is added.
            Assert.EndsWith("options=Story (time)|Story (customers)", game.Line("Settings", "GameMode"));
            game.Do("click Settings/SettingsBackButton", "click Lobby/QuitButton", "click Lobby/WebsiteButton");
            // Quit and the website button are recorded on EngineHost rather than ending the run,
            // so both can be checked here.
            Assert.True((bool)game.Static("UnityEngine.EngineHost", "QuitRequested"));
            Assert.Single((System.Collections.Generic.List<string>)game.Static("UnityEngine.EngineHost", "OpenedUrls"));
            // Clearing data returns to the title screen and writes money 0 to the save.
            game.Do("click Lobby/ClearDataButton", "frames 1");
            Assert.True(Shown(game, "Canvas", "TitleScreen"));
            Assert.Equal("0", game.Saved()["PLAYER_MONEY"]);
        }

        [Fact]
        public void SettingsAreSavedAndApplied()
        {
            using var game = new Game();
            game.Do(Lobby);
            game.Do("click Lobby/SettingsButton", "toggle Settings/Bloom on");
            Assert.Equal("1", game.Saved()["SETTINGS_GRAPHICS_BLOOM"]);
            string camera = game.Line("", "Main Camera");
            // In the camera line, a "-" before a name appears to mark an effect that is off: with
            // bloom on, "-BloomOptimized" is absent while "-Antialiasing" stays.
            Assert.DoesNotContain("-BloomOptimized", camera);
            Assert.Contains("-Antialiasing", camera);
            // The new volume shows on the music source only after a frame.
            game.Do("slider Settings/MusicVolume 0.4", "frames 1");
            Assert.Equal("Music volume=0.4 playing=Music", game.Line("AudioManager", "Music"));
            // Static with a method name and an argument calls
            // LocaManager.TranslateText("@SoldOut") directly.
            Assert.Equal("Sold out", game.Static("LocaManager", "TranslateText", "@SoldOut"));
            game.Do("dropdown Settings/Language 1");
            Assert.Equal("Ausverkauft", game.Static("LocaManager", "TranslateText", "@SoldOut"));
            Assert.Equal("1", game.Saved()["SETTINGS_LANGUAGE"]);
            game.Do("click Settings/SettingsBackButton", "click Lobby/StagesButton", "click Stage1/Button", "frames 3");
            // In the stage's camera, the bloom choice made in the lobby still holds.
            Assert.Contains("-VignetteAndChromaticAberration", game.Line("", "Main Camera"));
            Assert.DoesNotContain("-BloomOptimized", game.Line("", "Main Camera"));
        }

        [Fact]
        public void TheSavedLanguageIsChosenInTheDropdownAfterARestart()
        {
            using var game = new Game("SETTINGS_LANGUAGE=1");
            game.Do(Lobby, new[] { "click Lobby/SettingsButton" });
            // The dropdown opens on the language saved before start; choosing 0 writes "0" back.
            Assert.StartsWith("Language value=1", game.Line("Settings", "Language"));
            game.Do("dropdown Settings/Language 0");
            Assert.Equal("0", game.Saved()["SETTINGS_LANGUAGE"]);
        }

        [Fact]
        public void ShopSellsSkillsUpToMaxRefusesLockedAndFlipsSoldOut()
        {
            using var game = new Game("PLAYER_MONEY=1000", "PLAYER_SHOP_LEVEL=3");
            game.Do(Lobby);
            game.Do("click Lobby/ShopButton");
            // At level 3, Object5 shows its Locked mark. Clicking Buy changes neither its save key
            // nor the 1,000 money.
            Assert.True(Shown(game, "Object5", "Locked"));
            game.Do("click Object5/BuyButton");
            Assert.Equal("0", game.Saved()["SHOP_OBJECT_5"]);
            Assert.StartsWith("ShopMoneyText text=\"1,000\"", game.Line("Shop", "ShopMoneyText"));

            Assert.Equal("Price text=\"100\"", game.Line("Skill1", "Price"));
            game.Do("click Skill1/BuyButton");
            Assert.StartsWith("ShopMoneyText text=\"900\"", game.Line("Shop", "ShopMoneyText"));
            Assert.Equal("Price text=\"300\"", game.Line("Skill1", "Price"));
            Assert.Equal("Count text=\"Lv.1\"", game.Line("Skill1", "Count"));
            // Three more clicks, but only two buy: 1000 - 100 - 300 - 450 = 150 and the level
            // saves as 3. That makes the third price 450, while the last click meets "MAX" and
            // costs nothing.
            game.Do("click Skill1/BuyButton", "click Skill1/BuyButton", "click Skill1/BuyButton");
            Assert.Equal("Price text=\"MAX\"", game.Line("Skill1", "Price"));
            Assert.StartsWith("ShopMoneyText text=\"150\"", game.Line("Shop", "ShopMoneyText"));
            Assert.Equal("3", game.Saved()["SHOP_SKILL_1"]);

            // The 60 frames let the bought decoration fade to alpha 0.5 and show "Sold out". Money
            // goes 150 to 50, so this decoration cost 100.
            game.Do("click Decoration0/BuyButton", "frames 60");
            Assert.Equal("Decoration0 alpha=0.5", game.Line("Decoration0", "Decoration0"));
            Assert.Equal("Price text=\"Sold out\"", game.Line("Decoration0", "Price"));
            game.Do("click Shop/ShopBackButton");
            Assert.StartsWith("MoneyText text=\"50\"", game.Line("Lobby", "MoneyText"));
            Assert.Equal("50", game.Saved()["PLAYER_MONEY"]);
        }

        [Fact]
        public void StagesShowTimesLockByLevelAndLoadThroughLoadingThenFadeBack()
        {
            using var game = new Game(With("PLAYER_SHOP_LEVEL=3"));
            game.Do(Lobby);
            game.Do("click Lobby/StagesButton");
            Assert.Equal("Time text=\"03:00\"", game.Line("Stage1", "Time"));
            // Stage 4 needs a higher level than 3.
            Assert.Equal("Button disabled", game.Line("StageSelect/Stage4", "Button"));
            // Do returns the driver's message when a click hits a disabled button.
            Assert.Equal("not clickable: Stage4/Button\n", game.Do("click Stage4/Button"));
            game.Do("click Stage1/Button");
            Assert.Equal("Loading", game.Scene());
            // Before the pause menu is used, three frames pass the Loading scene into stage scene
            // "1".
            game.Do("frames 3", "key Escape", "click PauseMenu/QuitButton", "seconds 0.5");
            Assert.Equal("1", game.Scene());
            // Half a second after quitting, the scene is still "1" and the PlatformManager fade is
            // fully opaque.
            Assert.Equal("PlatformManager alpha=1", game.Line("PlatformManager", "PlatformManager"));
            game.Do("seconds 0.6");
            Assert.Equal("MainMenu", game.Scene());
            // After the switch to MainMenu at 1.1 s, the fade clears by 2.1 s and the lobby is
            // visible.
            game.Do("seconds 1");
            Assert.Equal("PlatformManager alpha=0", game.Line("PlatformManager", "PlatformManager"));
            Assert.True(Shown(game, "Canvas", "Lobby"));
        }

        [Fact]
        public void GiftCodesPayOnceAndTheCheatAddsAThousand()
        {
            using var game = new Game("PLAYER_MONEY=100");
            game.Do(Lobby);
            // Redeem types a code, presses Redeem and returns the result line shown in the Gift
            // panel.
            string Redeem(string code)
            {
                game.Do("type Gift/GiftCodeInput " + code, "click Gift/RedeemButton");
                return game.Line("Gift", "GiftCodeResult");
            }
            game.Do("click Lobby/GiftButton");
            // The first valid code adds 150: 100 becomes 250.
            Assert.Equal("GiftCodeResult text=\"Success! (+150 Gold!)\"", Redeem("ax73ms92de72"));
            Assert.Equal("250", game.Saved()["PLAYER_MONEY"]);
            // Reusing that code and entering an unknown one both leave money at 250.
            Assert.Equal("GiftCodeResult text=\"Code already used...\"", Redeem("ax73ms92de72"));
            Assert.Equal("GiftCodeResult text=\"Code not found...\"", Redeem("nocode"));
            Assert.Equal("250", game.Saved()["PLAYER_MONEY"]);
            // The cheat code adds 1000, so the lobby later shows 250 + 1000 = "1,250".
            Assert.Equal("GiftCodeResult text=\"cheat: +1000 Gold!\"", Redeem("rosebud"));
            game.Do("click Gift/GiftBackButton");
            Assert.StartsWith("MoneyText text=\"1,250\"", game.Line("Lobby", "MoneyText"));
        }

        [Fact]
        public void DemoFlagShowsDemoOverlayAndSteamPartsFollowTheStore()
        {
            string dir = Path.Combine(Path.GetTempPath(), "potionshop-tests", Guid.NewGuid().ToString("N"));
            // Both streams are redirected so commands can be piped in and the dump read back.
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
            // "demomode" is passed as a program argument, and "--save" points the child process at
            // its own fresh temporary folder.
            foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "PotionShop.dll"), "demomode", "--save", dir }) start.ArgumentList.Add(arg);
            using (Process demo = Process.Start(start))
            {
                demo.StandardInput.Write("show Overlay\nquit\n");
                // Closing standard input ends the command stream after "quit".
                demo.StandardInput.Close();
                string output = demo.StandardOutput.ReadToEnd();
                // The wait for the process to exit is capped at 60 seconds.
                Assert.True(demo.WaitForExit(60000));
                Assert.Contains("Overlay text=\"DEMO\"", output);
            }
            Directory.Delete(dir, true);

            // A Game started without the demo flag shows an empty overlay, the Steam logo, no PS4
            // hint and the Windows logo.
            using var game = new Game();
            Assert.Equal("Overlay text=\"\"", game.Line("Canvas", "Overlay"));
            Assert.True(Shown(game, "TitleScreen", "SteamLogo"));
            Assert.False(Shown(game, "TitleScreen", "PS4Hint"));
            Assert.StartsWith("Logo sprite=LogoWindows", game.Line("TitleScreen", "Logo"));
        }

        [Fact]
        public void EndGamePanelShowsOnceInsteadOfTheDueShopTutorial()
        {
            using var game = new Game(With("PLAYER_MONEY=700", "PLAYER_SHOP_LEVEL=12"));
            game.Do(Enter(1));
            // Both flags are set while inside the stage, so they apply to the next return.
            game.SetStatic("StoryManager", "GameFinished", true);
            game.SetStatic("GameSettings", "ShopTutorialRequired", true);
            // On this return the EndGame panel replaces both the due shop tutorial and the lobby.
            game.Do(BackFromStage);
            Assert.True(Shown(game, "Canvas", "EndGame"));
            Assert.False(Shown(game, "Canvas", "Shop"));
            Assert.False(Shown(game, "Canvas", "Lobby"));
            // Leaving EndGame reaches the lobby with the saved 700 untouched.
            game.Do("click EndGame/EndGameButton");
            Assert.StartsWith("MoneyText text=\"700\"", game.Line("Lobby", "MoneyText"));
            game.Do(Stage1Again());
            game.Do(BackFromStage);
            Assert.True(Shown(game, "Canvas", "Lobby"));
            Assert.False(Shown(game, "Canvas", "EndGame"));
            // On the second return, neither EndGame nor the shop opens again.
            Assert.False(Shown(game, "Canvas", "Shop"));
        }

        [Fact]
        public void DueShopTutorialOpensTheShopOnTheNextReturnOnly()
        {
            // With() is called with no values, so only the base setup of With applies.
            using var game = new Game(With());
            game.Do(Enter(1));
            game.SetStatic("GameSettings", "ShopTutorialRequired", true);
            game.Do(BackFromStage);
            // The due tutorial opens the shop with its list instead of the lobby.
            Assert.True(Shown(game, "Canvas", "Shop"));
            Assert.False(Shown(game, "Canvas", "Lobby"));
            Assert.True(Shown(game, "Shop", "ShopList"));
            game.Do("click Shop/ShopBackButton");
            game.Do(Stage1Again());
            game.Do(BackFromStage);
            Assert.True(Shown(game, "Canvas", "Lobby"));
            // One shop tutorial has been shown, so the next return lands in the lobby.
            Assert.False(Shown(game, "Canvas", "Shop"));
        }

        [Fact]
        public void StartButtonSkipsTheStoryOnlyInVersusMode()
        {
            using var game = new Game(With("PLAYER_SHOP_LEVEL=11"));
            game.Do(Lobby);
            game.Do("click Lobby/SettingsButton");
            Assert.EndsWith("options=Story (time)|Story (customers)|Versus", game.Line("Settings", "GameMode"));
            // Story (customers) is option 1; starting with it still leaves the scene at MainMenu
            // two frames later.
            game.Do("dropdown Settings/GameMode 1", "click Settings/SettingsBackButton", "click Lobby/StartGameButton", "frames 2");
            Assert.Equal("MainMenu", game.Scene());
            // Versus, option 2, is saved as PRESET_MODE "2".
            game.Do("click Lobby/SettingsButton", "dropdown Settings/GameMode 2", "click Settings/SettingsBackButton");
            Assert.Equal("2", game.Saved()["PRESET_MODE"]);
            game.Do("click Lobby/StartGameButton", "frames 1");
            // The start leads straight to scene "12", with StoryManager's CurrentStage at 11.
            Assert.Equal("12", game.Scene());
            Assert.Equal(11, game.Static("StoryManager", "CurrentStage"));
        }

        [Fact]
        public void PadStartButtonActsOnlyInTheLobby()
        {
            using var game = new Game(With("PLAYER_SHOP_LEVEL=11", "PRESET_MODE=2"));
            // On the title screen, pad button 7 changes nothing even though the save is set for
            // versus.
            game.Do("key joystick button 7", "frames 2");
            Assert.Equal("MainMenu", game.Scene());
            game.Do(Lobby);
            // In the lobby, the same button starts the versus stage, as StartGameButton does.
            game.Do("key joystick button 7", "frames 2");
            Assert.Equal("12", game.Scene());
        }

        [Fact]
        public void NeedLockBlocksTheWellUntilMoreCansAreBought()
        {
            using var game = new Game("PLAYER_MONEY=5000", "PLAYER_SHOP_LEVEL=8");
            game.Do(Lobby);
            game.Do("click Lobby/ShopButton", "frames 1");
            // Object9 shows NeedLock, and buying it is refused, until Object8 is bought.
            Assert.True(Shown(game, "Object9", "NeedLock"));
            game.Do("click Object9/BuyButton");
            Assert.Equal("0", game.Saved()["SHOP_OBJECT_9"]);
            game.Do("click Object8/BuyButton", "frames 1");
            Assert.False(Shown(game, "Object9", "NeedLock"));
            game.Do("click Object9/BuyButton", "frames 1");
            Assert.Equal("1", game.Saved()["SHOP_OBJECT_9"]);
            // 5000 - 4610 = 390, the total paid for Object8 and Object9.
            Assert.Equal("4610", game.Saved()["PLAYER_MONEY"]);
            // After the purchase, the NeedLock mark is visible again.
            Assert.True(Shown(game, "Object9", "NeedLock"));
        }

        [Fact]
        public void SavedPlayersReturnAndButtonsSkipTakenPresetsAndUnownedSkins()
        {
            // Player3 is saved as enabled with input preset 1. Player2 has preset 2 saved but is
            // not enabled, so its AddPlayerButton still shows. Skin 3 is the only skin marked as
            // owned.
            using var game = new Game("PRESET_PLAYER_ENABLED_3=1", "PRESET_INPUT_PLAYER_3=1", "PRESET_INPUT_PLAYER_2=2", "PLAYER_SKIN_3=1");
            game.Do(Lobby);
            Assert.Equal("InputText text=\"Arrows + Return\"", game.Line("Lobby/Player3", "InputText"));
            Assert.True(Shown(game, "Lobby/Player2", "AddPlayerButton"));
            // The click lands on preset 2, "I,J,K,L+O", passing over preset 1, which Player3
            // holds. Player2's saved 2 does not block it, since Player2 is not enabled.
            game.Do("click Lobby/Player1/InputButton");
            Assert.Equal("InputText text=\"I,J,K,L+O\"", game.Line("Lobby/Player1", "InputText"));
            game.Do("click Lobby/Player1/SkinButton");
            // The skin click lands on skin 3, the owned one, and its skill icon follows; both
            // choices are saved for Player1.
            Assert.Equal("SkinText text=\"<color=#aa00aa>Prof Kid</color>\"", game.Line("Lobby/Player1", "SkinText"));
            Assert.StartsWith("SkillIcon sprite=SkillIcon3", game.Line("Lobby/Player1", "SkillIcon"));
            Assert.Equal("2", game.Saved()["PRESET_INPUT_PLAYER_1"]);
            Assert.Equal("3", game.Saved()["PRESET_SKIN_PLAYER_1"]);
        }
    }
}
