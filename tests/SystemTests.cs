/*
 * Plays whole-game scenarios through Game and its text commands to check achievements, gamepad and
 * keyboard control, camera framing, the title and results animations, the open sign, shelf knocks
 * and shop scrolling. Small helpers read values back: Achieved and SetCount query SteamUserStats
 * through Game.Static, Rect reads a component of a RectTransform member, and At parses an object's
 * position from its show line. Day and NextDay are shared command lists; NextDay starts by
 * clicking OkButton, so it follows a finished Day.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class SystemTests
    {
        private const string Steam = "Steamworks.SteamUserStats";

        private static bool Achieved(Game game, string name)
        {
            // The result comes back in args[1], because reflection writes an out argument back
            // into the array passed to Invoke. The helper relies on Game.Static handing this same
            // array through; the null only fills the slot.
            object[] args = { name, null };
            game.Static(Steam, "GetAchievement", args);
            return (bool)args[1];
        }

        /// <summary>
        /// Returns how many times the achievement was set, which tells a single unlock from a
        /// repeated one.
        /// </summary>
        private static int SetCount(Game game, string name)
        {
            return (int)game.Static(Steam, "SetAchievementCount", name);
        }

        /// <summary>
        /// GetField without binding flags finds public fields only, which covers vector components
        /// such as x and y.
        /// </summary>
        private static float Field(object value, string name)
        {
            return (float)value.GetType().GetField(name).GetValue(value);
        }

        private static float Rect(Game game, string path, string member, string axis)
        {
            return Field(game.Get(path, "RectTransform", member), axis);
        }

        private static int Pads(Game game)
        {
            return ((IList)game.Static("GamepadManager", "Gamepads")).Count;
        }

        /// <summary>x and z of an object's `show` line.</summary>
        private static (float x, float z) At(Game game, string name)
        {
            // An empty path searches the whole scene. The text after ' at=' is split on commas
            // into x and z, and both are parsed with invariant culture so that a locale using
            // decimal commas cannot change the result.
            string line = game.Line("", name);
            string[] xz = line.Substring(line.IndexOf(" at=") + 4).Split(',');
            return (float.Parse(xz[0], CultureInfo.InvariantCulture), float.Parse(xz[1], CultureInfo.InvariantCulture));
        }

        private static readonly string[] Day = { "seconds 200" };
        /// <summary>
        /// Confirms the results, waits, opens stage 1 again and plays another 200 seconds.
        /// </summary>
        private static readonly string[] NextDay = { "click OkButton", "seconds 3", "click Lobby/StagesButton", "click Stage1/Button", "frames 3", "seconds 200" };

        [Fact]
        public void TheFirstDayUnlocksItsAchievementOnceAndResetClearsIt()
        {
            using var game = new Game(Seen);
            game.Do(Enter(1));
            Assert.False(Achieved(game, "ACHIEVEMENT_0"));
            game.Do(Day);
            Assert.True(Achieved(game, "ACHIEVEMENT_0"));
            // The whole second day must come back from Do with an empty result, and even after two
            // days the achievement has been set only once.
            Assert.Equal("", game.Do(NextDay));
            Assert.Contains("ResultsScreen", game.Show("Canvas"));
            Assert.Equal(1, SetCount(game, "ACHIEVEMENT_0"));
            game.Do("click OkButton", "seconds 3", "call AchievementManager ResetAchievements");
            Assert.False(Achieved(game, "ACHIEVEMENT_0"));

            // With DemoMode on, the day still ends on the results screen, but the achievement is
            // neither granted nor set.
            using var demo = new Game(Seen);
            demo.SetStatic("LorvaTec.Platform.BuildParameters", "DemoMode", true);
            demo.Do(Enter(1));
            demo.Do(Day);
            Assert.Contains("ResultsScreen", demo.Show("Canvas"));
            Assert.False(Achieved(demo, "ACHIEVEMENT_0"));
            Assert.Equal(0, SetCount(demo, "ACHIEVEMENT_0"));
        }

        [Fact]
        public void AGamepadPlayerMovesActsAndTheStickScrollsTheShop()
        {
            using var game = new Game(With("PRESET_INPUT_PLAYER_1=4"));
            game.Do("gamepad add", "gamepad add");
            Assert.Equal(2, Pads(game));
            game.Do("gamepad remove 2");
            Assert.Equal(1, Pads(game));

            game.Do("click TitleScreen/StartButton", "click Lobby/ShopButton");
            Func<float> scroll = () => (float)game.Get("ShopList/Scrollbar", "Scrollbar", "value");
            Assert.Equal(1f, scroll());
            // The scrollbar starts at 1. Holding the axis down for 2 seconds brings it to 0.8, and
            // holding it up for 1 second brings it to 0.9, so it moves 0.1 per second in either
            // direction.
            game.Do("axis Vertical -1", "seconds 2");
            Assert.Equal(0.8f, scroll(), 2);
            game.Do("axis Vertical 1", "seconds 1", "axis Vertical 0");
            Assert.Equal(0.9f, scroll(), 2);

            game.Do("click ShopBackButton", "click Lobby/StagesButton", "click Stage1/Button", "frames 3");
            // Player 1 starts at (-1,-2), and one second of stick 1 pushed right moves it 3 units
            // to x 2. Pressing south while the bucket touches the player's side trigger must put
            // the bucket at (2,-1.5).
            Assert.Equal((-1f, -2f), At(game, "Player"));
            game.Do("stick 1 1 0", "seconds 1", "stick 1 0 0", "frames 1");
            Assert.Equal((2f, -2f), At(game, "Player"));
            game.Do("touch Player/TriggerSide Bucket", "south 1 1", "frames 2");
            Assert.Equal((2f, -1.5f), At(game, "Bucket"));
        }

        [Fact]
        public void TheCameraCentresOnTwoPlayersAndTheCandleBrightensTheBloom()
        {
            using var game = new Game(With("PRESET_PLAYER_ENABLED_2=1", "PRESET_INPUT_PLAYER_2=1"));
            Assert.Equal(0.75f, (float)game.Get("Main Camera", "BloomOptimized", "intensity"), 3);
            game.Do(Enter(1));
            // With two players the camera starts at (-0.5,-2). After player 1 moves to x 2 the
            // camera sits at x 1, and the bloom intensity has gone from 0.75 to 0.85.
            Assert.Equal((-0.5f, -2f), At(game, "Main Camera"));
            game.Do("hold D", "seconds 1", "release D", "frames 1");
            Assert.Equal((2f, -2f), At(game, "Player"));
            Assert.Equal((1f, -2f), At(game, "Main Camera"));
            Assert.Equal(0.85f, (float)game.Get("Main Camera", "BloomOptimized", "intensity"), 3);
        }

        [Fact]
        public void TheTitleAnimatesAndTheResultsSlideInCountingUp()
        {
            using var game = new Game(Seen);
            Assert.Equal("PressStart text=\"Press Start\"", game.Line("TitleScreen", "PressStart"));
            Assert.Equal("TitlePotion sprite=TitlePotion0 color=#FF0000", game.Line("TitleScreen", "TitlePotion"));
            // The logo scale is 1 at the start, 1.05 after 2 seconds and 1.0125 after 3.5 seconds.
            // After 1 second the prompt has gained its dashes and the potion shows frame 2 with a
            // new colour.
            Assert.Equal(1f, Rect(game, "TitleScreen/Logo", "localScale", "x"), 2);
            game.Do("seconds 1");
            Assert.Equal("PressStart text=\"- Press Start -\"", game.Line("TitleScreen", "PressStart"));
            Assert.Equal("TitlePotion sprite=TitlePotion2 color=#0000FF", game.Line("TitleScreen", "TitlePotion"));
            game.Do("seconds 1");
            Assert.Equal(1.05f, Rect(game, "TitleScreen/Logo", "localScale", "x"), 2);
            game.Do("seconds 1.5");
            Assert.Equal(1.0125f, Rect(game, "TitleScreen/Logo", "localScale", "x"), 2);

            game.Do(Enter(1));
            game.Do("seconds 15");
            game.Do(Potion(WishedPlant(game)));
            game.Do(Use("Potion(Clone)"));
            // Delivering the potion ends the day. Waiting one frame at a time catches the results
            // screen as it appears, still above y 1000 with money 0. Two seconds later it has slid
            // to y 0 and is counting; after two more seconds it shows the final 10.
            game.Do("key E", "touch Potion(Clone) NPC0");
            while (!game.Show("Canvas").Contains("ResultsScreen")) game.Do("frames 1");
            Assert.True(Rect(game, "ResultsScreen", "anchoredPosition", "y") > 1000);
            Assert.Equal("Money text=\"0\"", game.Line("ResultsScreen/DefaultResults", "Money"));
            game.Do("seconds 2");
            Assert.Equal(0f, Rect(game, "ResultsScreen", "anchoredPosition", "y"));
            string counting = game.Line("ResultsScreen/DefaultResults", "Money");
            Assert.NotEqual("Money text=\"0\"", counting);
            Assert.NotEqual("Money text=\"10\"", counting);
            game.Do("seconds 2");
            Assert.Equal("Money text=\"10\"", game.Line("ResultsScreen/DefaultResults", "Money"));
        }

        [Fact]
        public void TheOpenSignAndTheShelfKnockFollowTimeAndForce()
        {
            using var game = new Game(Seen);
            game.Do(Enter(1));
            Func<IEnumerable<string>> triggers = () => (IEnumerable<string>)game.Get("Sign", "Animator", "Triggers");
            Func<IEnumerable<string>> calls = () => (IEnumerable<string>)game.Get("Shelf", "AudioSource", "Calls");
            game.Do("seconds 0.5");
            // The HUD line has no '-Text' part from 1.5 to 3.5 seconds, and the sign's animator
            // receives its Start trigger within that time. By 4.5 seconds the line shows '-Text'
            // again.
            Assert.Equal("Text -Text text=\"Open!\"", game.Line("Canvas/HUD/Opened", "Text"));
            Assert.Empty(triggers());
            game.Do("seconds 1");
            Assert.Equal("Text text=\"Open!\"", game.Line("Canvas/HUD/Opened", "Text"));
            Assert.Equal(new[] { "Start" }, triggers());
            game.Do("seconds 2");
            Assert.Equal("Text text=\"Open!\"", game.Line("Canvas/HUD/Opened", "Text"));
            game.Do("seconds 1");
            Assert.Equal("Text -Text text=\"Open!\"", game.Line("Canvas/HUD/Opened", "Text"));

            // A collision of strength 0.5 makes no sound, while strength 5 stops the shelf's audio
            // and plays Knock once.
            game.Do("collide Player Shelf 0.5");
            Assert.Empty(calls());
            game.Do("collide Player Shelf 5");
            Assert.Equal(new[] { "Stop", "PlayOneShot Knock" }, calls());
        }
    

        [Fact]
        public void APlayerOnAPadThatLeftStandsStill()
        {
            using var game = new Game(With("PRESET_INPUT_PLAYER_1=5"));
            game.Do("gamepad add", "gamepad add");
            game.Do(Enter(1));
            // Player 1 ignores stick 1 and follows pad 2. When pad 2 is removed mid-push, the
            // player stays at x 2 instead of drifting, and no errors may be logged.
            game.Do("stick 1 1 0", "seconds 1", "stick 1 0 0");
            Assert.Equal((-1f, -2f), At(game, "Player"));
            game.Do("stick 2 1 0", "seconds 1", "gamepad remove 2", "seconds 1");
            Assert.Equal((2f, -2f), At(game, "Player"));
            Assert.Empty((IList)game.Static("UnityEngine.EngineHost", "Errors"));
        }

        [Fact]
        public void TheCameraFollowsOnlyTheJoinedPlayers()
        {
            using var alone = new Game(Seen);
            alone.Do(Enter(1));
            alone.Do("hold D", "seconds 1", "release D", "frames 1");
            // A lone player moves to (2,-2) and the camera follows to the same point. With player
            // 3 joined, the camera starts at (0,-2), not the (-0.5,-2) seen with player 2.
            Assert.Equal((2f, -2f), At(alone, "Main Camera"));

            using var third = new Game(With("PRESET_PLAYER_ENABLED_3=1", "PRESET_INPUT_PLAYER_3=2"));
            third.Do(Enter(1));
            Assert.Equal((0f, -2f), At(third, "Main Camera"));
        }

        [Fact]
        public void TheSavedTotalsUnlockEveryTierReached()
        {
            using var game = new Game(With("PLAYER_MONEY_TOTAL=2500", "PLAYER_SOLD_POTIONS_TOTAL=100"));
            game.Do(Enter(1));
            game.Do(Day);
            // With totals of 2500 money and 100 sold potions, one finished day unlocks 0, 1, 2 and
            // 7, 8, 9; the other tiers need higher totals.
            Assert.Equal(new[] { 0, 1, 2, 7, 8, 9 }, Enumerable.Range(0, 12).Where(i => Achieved(game, "ACHIEVEMENT_" + i)));
        }

        [Fact]
        public void AnAchievementResetInSteamIsEarnedAgain()
        {
            using var game = new Game(Seen);
            game.Do(Enter(1));
            game.Do(Day);
            game.Static("AchievementManager", "ResetAchievements");
            // After a reset, the next day must grant ACHIEVEMENT_0 again, so its set count reaches
            // 2.
            Assert.Equal("", game.Do(NextDay));
            Assert.True(Achieved(game, "ACHIEVEMENT_0"));
            Assert.Equal(2, SetCount(game, "ACHIEVEMENT_0"));
        }

        [Fact]
        public void TheShopListStopsAtItsEndsAndIgnoresALightPush()
        {
            using var game = new Game(Seen);
            game.Do("click TitleScreen/StartButton", "click Lobby/ShopButton");
            Func<float> scroll = () => (float)game.Get("ShopList/Scrollbar", "Scrollbar", "value");
            // An upward push at the top keeps the value at 1, and a half-strength downward push
            // for a second leaves it at 1 as well. A full push for 12 seconds, longer than the 10
            // seconds a full run takes at 0.1 per second, must stop exactly at 0.
            game.Do("axis Vertical 1", "seconds 1", "axis Vertical -0.5", "seconds 1");
            Assert.Equal(1f, scroll());
            game.Do("axis Vertical -1", "seconds 12");
            Assert.Equal(0f, scroll());
        }

        [Fact]
        public void TheTitleAnimationsStartOverWhenTheTitleIsShownAgain()
        {
            using var game = new Game(Seen);
            game.Do("seconds 0.6");
            // At 0.6 seconds the potion shows frame 1. Going to the lobby and back must restore
            // the plain prompt and frame 0 with its first colour.
            Assert.Equal("TitlePotion sprite=TitlePotion1 color=#FFEB04", game.Line("TitleScreen", "TitlePotion"));
            game.Do("click TitleScreen/StartButton", "click Lobby/BackButton");
            Assert.Equal("PressStart text=\"Press Start\"", game.Line("TitleScreen", "PressStart"));
            Assert.Equal("TitlePotion sprite=TitlePotion0 color=#FF0000", game.Line("TitleScreen", "TitlePotion"));
        }
    }
}
