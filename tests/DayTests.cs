/*
 * Plays whole in-game days end to end by feeding text commands ("seconds", "key", "hold", "touch",
 * "collide", "click") to a Game driver. State is read back through its text dump (Show and Line),
 * its saved key/value store (Saved) and named fields (Get and Static). Each test builds a fresh
 * Game from save values, given as Seen or With(...), and enters a stage. It then scripts actions
 * and asserts on what the dump, the save or the fields show. Three private helpers wrap steps that
 * recur across the tests: serving a potion, reading an x coordinate and polling until an object
 * appears.
 */
using System;
using System.Linq;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class DayTests
    {
        /// <summary>
        /// The default name is the clone name the brewing steps leave in these tests. The Use step
        /// runs first, then the E key press, then a touch of the potion against the first customer,
        /// NPC0.
        /// </summary>
        private static void Serve(Game game, string potion = "Potion(Clone)")
        {
            game.Do(Use(potion));
            game.Do("key E", "touch " + potion + " NPC0");
        }

        private static float X(Game game, string path)
        {
            // Only the first line of the dump for that path is read, and it must contain "
            // at=x,y". For example, "Player sprite=P at=-1,0.5" gives the text "-1,0.5", and the
            // split keeps "-1". The invariant culture makes "." the decimal mark on every machine.
            string line = game.Show(path).Split('\n')[0];
            return float.Parse(line.Substring(line.IndexOf(" at=") + 4).Split(',')[0], System.Globalization.CultureInfo.InvariantCulture);
        }

        private static bool WaitFor(Game game, string name, int seconds)
        {
            // The check comes before each one-second advance, so an object that is already present
            // returns true with no time passing. With seconds = 40, the dump is checked after 0 to
            // 39 advances, and the state left by the 40th advance is never looked at.
            for (int i = 0; i < seconds; i++)
            {
                // This is a plain substring match, so "Slime(Clone)" is also found inside
                // "EliteSlime(Clone)"; AnEliteSlimeSplitsWhenItGoes strips the longer name for
                // that reason.
                if (game.Show().Contains(name)) return true;
                game.Do("seconds 1");
            }
            return false;
        }

        [Fact]
        public void ServingTheWishedPotionPaysAndTheDaySavesIt()
        {
            using var game = new Game(Seen);
            game.Do(Enter(1));
            Assert.Equal("Time text=\"03:00\"", game.Line("Canvas/HUD/TimePanel", "Time"));
            // The wished plant is read only after this wait.
            game.Do("seconds 15");
            game.Do(Potion(WishedPlant(game)));
            Serve(game);
            // StartsWith is used because the popup line can carry more attributes after its text.
            Assert.StartsWith("Amount text=\"+10\"", game.Line("NPC0/MoneyPopup", "Amount"));
            // 15 + 200 = 215 seconds is past the 03:00 (180 s) shown at the start, so by now the
            // results screen is up.
            game.Do("seconds 200");
            Assert.Equal("Customers text=\"1\"", game.Line("ResultsScreen/DefaultResults", "Customers"));
            Assert.Equal("Money text=\"10\"", game.Line("ResultsScreen/DefaultResults", "Money"));
            // The click leaves the results screen, and the three seconds let the scene change to
            // MainMenu finish before the lobby and the save are read.
            game.Do("click OkButton", "seconds 3");
            Assert.Equal("MainMenu", game.Scene());
            Assert.StartsWith("MoneyText text=\"10\"", game.Line("Lobby", "MoneyText"));
            var saved = game.Saved();
            Assert.Equal(("10", "10", "1"), (saved["PLAYER_MONEY"], saved["PLAYER_MONEY_TOTAL"], saved["PLAYER_SOLD_POTIONS_TOTAL"]));
        }

        [Fact]
        public void PauseStopsTheClockAndThePlayers()
        {
            using var game = new Game(Seen);
            game.Do(Enter(1));
            // Escape pauses first, so the five seconds of holding D run while paused.
            game.Do("key Escape", "hold D", "seconds 5", "release D");
            Assert.Contains("PauseMenu", game.Show("Canvas"));
            // The clock still shows the starting 03:00, so no time passed during the pause.
            Assert.Equal("Time text=\"03:00\"", game.Line("Canvas/HUD/TimePanel", "Time"));
            // The player is still at x = -1, so the held D did not move them.
            Assert.Equal(-1f, X(game, "Player"));
            // Pad button 7 must close the pause menu; the two seconds of D that follow carry the
            // player past x = 4.
            game.Do("key joystick button 7", "hold D", "seconds 2", "release D");
            Assert.DoesNotContain("PauseMenu", game.Show("Canvas"));
            Assert.True(X(game, "Player") > 4);
        }

        [Fact]
        public void AWrongPotionIsIgnoredTheWishedOnePaysAndTheCustomerComesBack()
        {
            using var game = new Game(Seen);
            game.Do(Enter(1));
            game.Do("seconds 15");
            string wished = WishedPlant(game);
            // This brews whichever of blue and red is not wished, so the potion is always wrong.
            game.Do(Potion(wished == "PlantBlue" ? "PlantRed" : "PlantBlue"));
            Serve(game);
            // No Mood child appears on NPC0, which shows the wrong potion got no reaction.
            Assert.DoesNotContain("Mood", game.Show("NPC0"));
            // The refused potion is disposed of at the Trash, so Serve's default "Potion(Clone)"
            // then names only the second brew.
            game.Do(Use("Potion(Clone)"), Use("Trash"));
            game.Do(Potion(wished));
            Serve(game);
            Assert.Equal("Mood sprite=MoodHappy color=#FFFFFF at=0,4", game.Line("NPC0", "Mood"));
            // Ten seconds after being served, the customer is gone from the dump; WaitFor then
            // gives it up to 40 more seconds to reappear.
            game.Do("seconds 10");
            Assert.DoesNotContain("NPC0", game.Show());
            Assert.True(WaitFor(game, "NPC0", 40));
        }

        [Fact]
        public void ACustomerWhoseTimeRunsOutLeavesSadWithoutCounting()
        {
            using var game = new Game(Seen);
            // 105 seconds pass with nobody served.
            game.Do(Enter(1), new[] { "seconds 105" });
            Assert.StartsWith("Mood sprite=MoodSad", game.Line("NPC0", "Mood"));
            // A customer who leaves sad is not added to CustomersCount.
            Assert.Equal(0, game.Get("GameManager", "GamePlayManager", "CustomersCount"));
        }

        [Fact]
        public void TwoDustsInAHugeFlaskBrewAHugePotionOfTheirMix()
        {
            // SHOP_OBJECT_3 is the purchase that unlocks HugeFlaskBox; see
            // LockedStationsAndDecorationsFollowTheSaveAndTheMonth.
            using var game = new Game(With("SHOP_OBJECT_3=1"));
            game.Do(Enter(1));
            // First red dust: the herb is ground at the Mortar for 11 s, the dust goes to the
            // DustTank, water is added, a huge flask is set on the FlaskHolder, and 11 s are left
            // to brew.
            game.Do(Herb("PlantRed"), Use("Mortar"), new[] { "touch Herb(Clone) Mortar", "seconds 11" }, Use("Dust(Clone)"), Use("DustTank"),
                Water("WaterTank"), Use("HugeFlaskBox"), Use("FlaskHolder"), new[] { "seconds 11" });
            // One dose of two is in, so no huge potion exists yet.
            Assert.Equal("Progress value=1/2", game.Line("FlaskHolder", "Progress"));
            Assert.DoesNotContain("HugePotion(Clone)", game.Show());
            // A second dust, yellow this time, is ground and added. No new flask is taken: the one
            // already on the holder receives it.
            game.Do(Herb("PlantYellow"), Use("Mortar"), new[] { "touch Herb(Clone) Mortar", "seconds 11" }, Use("Dust(Clone)"), Use("DustTank"),
                Water("WaterTank"), new[] { "seconds 11" });
            // The colour belongs to the mix; red alone shows #FF0000 elsewhere in these tests.
            Assert.StartsWith("HugePotion(Clone) sprite=HugePotion color=#FF8000", game.Line("", "HugePotion(Clone)"));
        }

        [Fact]
        public void TheFurnaceBurnsAHerbToCoal()
        {
            using var game = new Game(With("SHOP_OBJECT_4=1"));
            game.Do(Enter(1));
            // SHOP_OBJECT_4 unlocks the Furnace, which is locked under Seen. 21 seconds of burning
            // turn the herb into black Coal.
            game.Do(Herb("PlantBlue"), Use("Furnace"), new[] { "touch Herb(Clone) Furnace", "seconds 21" });
            Assert.StartsWith("Coal(Clone) sprite=Coal color=#000000", game.Line("", "Coal(Clone)"));
        }

        [Fact]
        public void LockedStationsAndDecorationsFollowTheSaveAndTheMonth()
        {
            using var locked = new Game(Seen);
            locked.Do(Enter(1));
            Assert.StartsWith("HugeFlaskBox sprite=Locked", locked.Line("", "HugeFlaskBox"));
            Assert.StartsWith("Furnace sprite=Locked", locked.Line("", "Furnace"));
            Assert.DoesNotContain("Tips", locked.Show());
            // A WinterTree must be present exactly when the machine clock says December, so this
            // assertion holds in every month.
            Assert.Equal(DateTime.Now.Month == 12, locked.Show().Contains("WinterTree"));
            // SHOP_DECORATION_0 brings the Tips object back, and with it a MoneyTipsBonus of 1.
            using var bought = new Game(With("SHOP_OBJECT_3=1", "SHOP_DECORATION_0=1"));
            bought.Do(Enter(1));
            Assert.StartsWith("HugeFlaskBox sprite=HugeFlaskBox", bought.Line("", "HugeFlaskBox"));
            // Owning object 3 unlocks only the first huge flask box; HugeFlaskBox2 stays locked.
            Assert.StartsWith("HugeFlaskBox2 sprite=Locked", bought.Line("", "HugeFlaskBox2"));
            Assert.Equal(1, bought.Get("GameManager", "GamePlayManager", "MoneyTipsBonus"));
        }

        [Fact]
        public void EachPotionBrewingDecorationBrewsTwoSecondsFaster()
        {
            // A count of 2 for decoration 6 is what lets the brew finish within the 6.5 seconds.
            using var game = new Game(With("SHOP_DECORATION_6=2"));
            game.Do(Enter(1));
            game.Do(Potion("PlantRed", "seconds 6.5"));
            Assert.Contains("Potion(Clone)", game.Show());
            // WaitTimeFactor stays 1, so the decoration does not change customer patience.
            Assert.Equal(1f, game.Get("CustomerManager", "CustomerManager", "WaitTimeFactor"));
        }

        [Fact]
        public void AnItemStoredInTheChestIsBackTheNextDay()
        {
            using var game = new Game(Seen);
            game.Do(Enter(1));
            // The herb goes into the Chest, and 200 s end the day, which writes the chest's save
            // key.
            game.Do(Herb("PlantRed"), Use("Chest"), new[] { "seconds 200" });
            Assert.Equal("000001", game.Saved()["STORAGECHEST_1"]);
            // From the results screen, this returns to the lobby and reopens stage 1. The three
            // frames cover the Loading scene in between.
            game.Do("click OkButton", "seconds 3", "click Lobby/StagesButton", "click Stage1/Button", "frames 3");
            Assert.StartsWith("Chest sprite=ChestFull", game.Line("", "Chest"));
            // Using the empty-handed player on a full chest gives back a red herb within two
            // frames.
            game.Do(Use("Chest"), new[] { "frames 2" });
            Assert.StartsWith("Herb(Clone) sprite=Herb color=#FF0000", game.Line("", "Herb(Clone)"));
            game.Do("seconds 200");
            // Once the chest is emptied and another day ends, the saved value drops to "0".
            Assert.Equal("0", game.Saved()["STORAGECHEST_1"]);
        }

        [Fact]
        public void TheChestRefusesWhatItCannotStore()
        {
            using var game = new Game(Seen);
            game.Do(Enter(1));
            game.Do(Use("Bucket"), Use("Chest"));
            // The trailing space makes the prefix fail on "ChestFull", so the chest must still be
            // empty.
            Assert.StartsWith("Chest sprite=Chest ", game.Line("", "Chest"));
            // The bucket stays in the player's hands.
            Assert.NotNull(game.Get("Player", "PlayerController", "HoldingItem"));
            // Refusing the bucket must not log any engine error.
            Assert.Empty((System.Collections.IList)game.Static("UnityEngine.EngineHost", "Errors"));
        }

        [Fact]
        public void TheBucketFillsAtTheWellAndEmptiesOnThePlantAndAHerbBreaksOnTheFloor()
        {
            using var game = new Game(Seen);
            game.Do(Enter(1));
            // Using the bucket at the Well fills it; using it on PlantRed empties it again.
            game.Do(Use("Bucket"), Use("Well"));
            Assert.StartsWith("Bucket sprite=BucketFull0", game.Line("", "Bucket"));
            game.Do(Use("PlantRed"));
            Assert.StartsWith("Bucket sprite=BucketEmpty0", game.Line("", "Bucket"));
            // PutDown drops the plant. After 11 s, the herb is made to touch the floor.
            game.Do(PutDown("PlantRed"), new[] { "seconds 11", "touch Herb(Clone) Floor" });
            // First a FruitWaste child is attached to the herb. One second later the herb is gone
            // and a red FruitWaste stays in its place.
            Assert.Contains("FruitWaste(Clone)", game.Show("Herb(Clone)"));
            game.Do("seconds 1");
            Assert.DoesNotContain("Herb(Clone)", game.Show());
            Assert.Contains("FruitWaste(Clone) sprite=FruitWaste color=#FF0000", game.Show());
        }

        [Fact]
        public void AGhostKnocksTheItemAwayAndCursesThePlayer()
        {
            // Shop level 5 and stage 5 are what this ghost needs. The herb is held so that the
            // ghost's knock has an item to remove.
            using var game = new Game(With("PLAYER_SHOP_LEVEL=5"));
            game.Do(Enter(5));
            game.Do(Herb("PlantRed"));
            // The ghost may take up to two minutes to spawn.
            Assert.True(WaitFor(game, "GhostLeft(Clone)", 120));
            game.Do("touch Player GhostLeft(Clone)");
            Assert.Null(game.Get("Player", "PlayerController", "HoldingItem"));
            Assert.Equal(true, game.Get("Player", "PlayerController", "CursedByGhost"));
            float x = X(game, "Player");
            // While cursed, holding D lowers x, so the player's direction is reversed.
            game.Do("hold D", "seconds 1", "release D");
            Assert.True(X(game, "Player") < x);
        }

        [Fact]
        public void AThiefStealsTheCarriedDust()
        {
            // At level 4 and stage 4, a thief spawns; the dust it steals is ground first, in the
            // same way as in the huge-flask test.
            using var game = new Game(With("PLAYER_SHOP_LEVEL=4"));
            game.Do(Enter(4));
            game.Do(Herb("PlantRed"), Use("Mortar"), new[] { "touch Herb(Clone) Mortar", "seconds 11" }, Use("Dust(Clone)"));
            Assert.True(WaitFor(game, "Thief(Clone)", 120));
            // A collision, not a touch, triggers the theft: the player's item ends up held by the
            // thief.
            game.Do("collide Thief(Clone) Player");
            Assert.Null(game.Get("Player", "PlayerController", "HoldingItem"));
            Assert.NotNull(game.Get("Thief(Clone)", "NPCController", "HoldingItem"));
        }

        [Fact]
        public void AWanderingThiefWalksEveryWay()
        {
            using var game = new Game(With("PLAYER_SHOP_LEVEL=4"));
            game.Do(Enter(4));
            var states = new System.Collections.Generic.HashSet<int>();
            // This samples once a second for at most 200 s and stops early once five distinct
            // MoveState values are seen. Seconds without a thief in the dump add nothing.
            for (int i = 0; i < 200 && states.Count < 5; i++)
            {
                if (game.Show().Contains("Thief(Clone)")) states.Add((int)game.Get("Thief(Clone)", "NPCController", "MoveState"));
                game.Do("seconds 1");
            }
            // A HashSet has no defined order, so the states are sorted before being compared with
            // 0 to 4.
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, states.OrderBy(s => s));
        }

        [Fact]
        public void ASlimeSlowsThePlayerUntilItLeaves()
        {
            using var game = new Game(With("PLAYER_SHOP_LEVEL=3"));
            game.Do(Enter(3));
            Assert.True(WaitFor(game, "Slime(Clone)", 120));
            // Two extra seconds after the spawn come before the touch; while touching, the
            // player's movement is multiplied by 0.1.
            game.Do("seconds 2", "touch Player Slime(Clone)");
            Assert.Equal(0.1f, game.Get("Player", "PlayerController", "MovementMultiply"));
            // Ending the contact restores the multiplier to 1.
            game.Do("untouch Player Slime(Clone)");
            Assert.Equal(1f, game.Get("Player", "PlayerController", "MovementMultiply"));
        }

        [Fact]
        public void AnEliteSlimeSplitsWhenItGoes()
        {
            using var game = new Game(With("PLAYER_SHOP_LEVEL=9"));
            game.Do(Enter(9));
            Assert.True(WaitFor(game, "EliteSlime(Clone)", 140));
            // 31 seconds after the elite slime appears, the dump must hold a plain slime; the
            // Replace call keeps the elite's own name from matching.
            game.Do("seconds 31");
            Assert.Contains("Slime(Clone)", game.Show().Replace("EliteSlime(Clone)", ""));
        }

        [Fact]
        public void InVersusModeTheServedSideWins()
        {
            // PRESET_MODE=2 with level 11 lets the start button go straight to the versus stage,
            // which is scene "12".
            using var game = new Game(With("PRESET_MODE=2", "PLAYER_SHOP_LEVEL=11"));
            game.Do("click TitleScreen/StartButton", "click Lobby/StartGameButton", "frames 3");
            Assert.Equal("12", game.Scene());
            Assert.Contains("VersusMap", game.Show());
            game.Do("seconds 15");
            game.Do(Potion(WishedPlant(game)));
            Serve(game);
            // Serving on the right side counts 1 of 10 there, and the results then show the right
            // side as the winner.
            Assert.Equal("RightCount text=\"1/10\"", game.Line("Canvas/HUD/VersusUI", "RightCount"));
            Assert.Equal(("RightResult text=\"WINNER\"", "LeftResult text=\"LOSER\""),
                (game.Line("ResultsScreen/VersusResults", "RightResult"), game.Line("ResultsScreen/VersusResults", "LeftResult")));
        }
    }
}
