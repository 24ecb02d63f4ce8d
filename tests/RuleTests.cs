/*
 * Tests the game's rules for colour conversion and mixing, chest storage codes, shop prices,
 * save-file round trips, achievement thresholds, enemy spawn timing, customer pay, stage goals,
 * running averages and rigidbody positioning. Pure helpers are called directly on GameObjects
 * built inside each test. Rules that need a running game run inside a Game that is built from
 * KEY=value entries and driven by text commands through Do. Private fields and static classes are
 * reached by reflection through Field, Set and Game.Static, so renaming one of them in the game
 * breaks these tests at run time, not at compile time.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using LorvaTec.General.CodeBasics;
using LorvaTec.General.Objects;
using UnityEngine;
using Xunit;
using static Tests.Play;
using CT = ColorManager.ColorType;

namespace Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Matches public and private instance fields only; static members are reached through
        /// Game.Static instead.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// GetField returns null for an unknown name, so the GetValue call then throws
        /// NullReferenceException and a renamed field fails the test instead of passing silently.
        /// </summary>
        private static object Field(object o, string name) => o.GetType().GetField(name, Any).GetValue(o);
        private static void Set(object o, string name, object value) => o.GetType().GetField(name, Any).SetValue(o, value);
        /// <summary>
        /// The '+' is the reflection separator for a nested type, so this reads an entry of
        /// SAVECONSTS declared inside SaveFileConstants; Sfm passes that value as the last argument
        /// of every SaveFileManager call.
        /// </summary>
        private static object Save(Game game, string name) => game.Static("SaveFileConstants+SAVECONSTS", name);

        /// <summary>
        /// Alpha is fixed at 255, so the round-trip equality in the test below also requires
        /// RYBtoRGB to return a fully opaque colour.
        /// </summary>
        private static Color32 Rgb(int r, int g, int b) => new Color32((byte)r, (byte)g, (byte)b, 255);

        /// <summary>
        /// Each row is an RGB colour followed by its expected red, yellow and blue amounts: green
        /// maps to full yellow plus full blue, and RGB yellow maps to yellow alone. The conversion
        /// back must reproduce the exact bytes.
        /// </summary>
        [Theory]
        [InlineData(255, 0, 0, 255, 0, 0)]
        [InlineData(255, 255, 0, 0, 255, 0)]
        [InlineData(0, 0, 255, 0, 0, 255)]
        [InlineData(0, 255, 0, 0, 255, 255)]
        public void PrimariesAndGreenConvertToRybAndBack(int r, int g, int b, int red, int yellow, int blue)
        {
            Vector3 ryb = ColorCalculator.RGBtoRYB(Rgb(r, g, b));
            Assert.Equal(new Vector3(red, yellow, blue), ryb);
            Assert.Equal(Rgb(r, g, b), ColorCalculator.RYBtoRGB(ryb));
        }

        /// <summary>
        /// Rows are two RGB inputs and the expected mix, with each channel allowed to miss by up to
        /// 3: red with blue gives about (127,0,127), yellow with blue about (0,127,0), and red with
        /// yellow about (127,63,0).
        /// </summary>
        [Theory]
        [InlineData(255, 0, 0, 0, 0, 255, 127, 0, 127)]
        [InlineData(255, 255, 0, 0, 0, 255, 0, 127, 0)]
        [InlineData(255, 0, 0, 255, 255, 0, 127, 63, 0)]
        public void PaintMixingGivesTheSecondaryColour(int r1, int g1, int b1, int r2, int g2, int b2, int r, int g, int b)
        {
            Color32 mix = ColorCalculator.MixColorsRealistic(Rgb(r1, g1, b1), Rgb(r2, g2, b2));
            Assert.InRange(mix.r, r - 3, r + 3);
            Assert.InRange(mix.g, g - 3, g + 3);
            Assert.InRange(mix.b, b - 3, b + 3);
        }

        /// <summary>
        /// Covers primary pairs, a colour mixed with itself, and pairs that give Gray, such as Red
        /// with Green, Orange with Purple and Black with White. Every pair is checked in both
        /// orders, so the mix must not depend on argument order.
        /// </summary>
        [Theory]
        [InlineData(CT.Red, CT.Blue, CT.Purple)]
        [InlineData(CT.Red, CT.Yellow, CT.Orange)]
        [InlineData(CT.Yellow, CT.Blue, CT.Green)]
        [InlineData(CT.Green, CT.Green, CT.Green)]
        [InlineData(CT.Red, CT.Green, CT.Gray)]
        [InlineData(CT.Orange, CT.Purple, CT.Gray)]
        [InlineData(CT.Black, CT.White, CT.Gray)]
        public void ColourTypesMixInEitherOrder(CT a, CT b, CT mixed)
        {
            Assert.Equal(mixed, ColorManager.MixColorTypes(a, b));
            Assert.Equal(mixed, ColorManager.MixColorTypes(b, a));
        }

        /// <summary>
        /// The 11 colours differ in their red channel, which steps by 0.05 from 0 to 0.5, so every
        /// slot is distinct and Array.IndexOf can tell which slot a returned colour came from.
        /// </summary>
        private static ColorCollection Slots()
        {
            ColorCollection colors = ScriptableObject.CreateInstance<ColorCollection>();
            colors.Colors = Enumerable.Range(0, 11).Select(i => new Color(i * 0.05f, 1f, 0f)).ToArray();
            return colors;
        }

        /// <summary>
        /// Each row gives the inclusive range of slot indices a colour type may return: a fixed
        /// type hits one slot, and a random type spreads over a range, such as slots 1 to 3 for
        /// RandomRYB.
        /// </summary>
        [Theory]
        [InlineData(CT.Red, 1, 1)]
        [InlineData(CT.Brown, 10, 10)]
        [InlineData(CT.RandomRYB, 1, 3)]
        [InlineData(CT.RandomRYBOGP, 1, 6)]
        [InlineData(CT.RandomAll, 1, 8)]
        public void ColourTypesReadTheirSlots(CT type, int first, int last)
        {
            ColorCollection colors = Slots();
            ColorManager.UsedColors = colors;
            // 400 draws make it very unlikely that a random type misses one of its slots. The
            // sorted distinct indices must equal the range exactly, so an index outside it fails,
            // and so does a colour that is not in the collection at all (index -1).
            var hit = Enumerable.Range(0, 400).Select(_ => Array.IndexOf(colors.Colors, ColorManager.ColorTypeToColor(type))).Distinct().OrderBy(i => i);
            Assert.Equal(Enumerable.Range(first, last - first + 1), hit);
        }

        /// <summary>
        /// A code is the prefab index and then the colour type's number, each written as three
        /// digits, so prefab 7 with RandomRYBOGP gives 007012. The suffix rows show that an item
        /// named Item7(Clone) or Item3 Variant still maps to its prefab.
        /// </summary>
        [Theory]
        [InlineData(7, "(Clone)", CT.RandomRYBOGP, "007012")]
        [InlineData(0, "", CT.Red, "000001")]
        [InlineData(3, " Variant", CT.Brown, "003010")]
        public void TheChestCodeIsPrefabIndexThenColourType(int index, string suffix, CT colour, string code)
        {
            ColorManager.UsedColors = Slots();
            GameObject chest = new GameObject("Chest");
            ObjectController oc = chest.AddComponent<ObjectController>();
            ChestController cc = chest.AddComponent<ChestController>();
            // GetStorageItemFromString must return the very prefab instance stored at the coded
            // index, not a copy with the same name.
            cc.ItemPrefabs = Enumerable.Range(0, 10).Select(i => new GameObject("Item" + i)).ToArray();
            GameObject item = new GameObject("Item" + index + suffix);
            item.AddComponent<ItemInfo>().ItemColorType = colour;

            Assert.Same(cc.ItemPrefabs[index], cc.GetStorageItemFromString(code));
            // Reading a code also leaves the coded colour type on the chest's ObjectController,
            // which sits on the same GameObject.
            Assert.Equal(colour, oc.ObjectColorType);
            Assert.Equal(colour, cc.GetStoredColorType(code));
            Assert.Equal(code, cc.GetStringFromStorageItem(item));
        }

        /// <summary>
        /// Each row gives the saved purchase count, the price shown for it, and the price shown
        /// after one more purchase: 50 then 150 for a count of 0, and 150 then 225 for a count of
        /// 1.
        /// </summary>
        [Theory]
        [InlineData(0, 50, 150)]
        [InlineData(1, 150, 225)]
        public void APriceGrowsLinearlyWithTheSavedCount(int bought, int price, int next)
        {
            using var game = new Game("PLAYER_MONEY=5000", "PLAYER_SHOP_LEVEL=13", "SHOP_OBJECT_0=" + bought);
            game.Do("click TitleScreen/StartButton", "click Lobby/ShopButton");
            Assert.Equal("Price text=\"" + price + "\"", game.Line("Shop/ShopList/Objects/Object0", "Price"));
            game.Do("click Shop/ShopList/Objects/Object0/BuyButton");
            // A purchase is written to the save at once: money drops by the shown price, the count
            // rises by one, and the price line then shows the next price.
            Assert.Equal((5000 - price).ToString(), game.Saved()["PLAYER_MONEY"]);
            Assert.Equal((bought + 1).ToString(), game.Saved()["SHOP_OBJECT_0"]);
            Assert.Equal("Price text=\"" + next + "\"", game.Line("Shop/ShopList/Objects/Object0", "Price"));
        }

        /// <summary>
        /// The SAVECONSTS entry is appended after the given values, so it always becomes the last
        /// parameter of the SaveFileManager method.
        /// </summary>
        private static object Sfm(Game game, string method, string entry, params object[] value) => game.Static("SaveFileManager", method, value.Append(Save(game, entry)).ToArray());
        /// <summary>
        /// These are the values a fresh or cleared save must hold, in KEY=value form; only these
        /// keys are compared.
        /// </summary>
        private static readonly string[] Defaults = { "PLAYER_SHOP_LEVEL=1", "PLAYER_SKIN_0=1", "PLAYER_SKIN_1=0", "SETTINGS_VOLUME_SOUND=1",
            "SETTINGS_VOLUME_MUSIC=1", "STORAGECHEST_1=0", "STORAGECHEST_2=0", "STORAGECHEST_3=0", "PLAYER_MONEY=0" };
        /// <summary>
        /// Rebuilds KEY=value lines from a lookup, so a whole set of entries compares in one
        /// Assert.Equal and a mismatch shows which key differs.
        /// </summary>
        private static string[] Read(Func<string, object> value) => Defaults.Select(d => d.Split('=')[0]).Select(n => n + "=" + value(n)).ToArray();

        [Fact]
        public void ANewGameAndClearedDataHoldTheDefaults()
        {
            using var game = new Game();
            Assert.Equal(Defaults, Read(n => Sfm(game, "GetStringAtIndex", n)));
            // Two entries are changed and saved first, so ClearSaveData has written values to
            // undo.
            Sfm(game, "SetIntAtIndex", "PLAYER_SHOP_LEVEL", 6);
            Sfm(game, "SetStringAtIndex", "STORAGECHEST_1", "005006");
            game.Static("SaveFileManager", "SaveGame");
            game.Static("SaveFileManager", "ClearSaveData");
            Assert.Equal(Defaults, Read(n => Sfm(game, "GetStringAtIndex", n)));
            // This read goes to the saved data, not to memory, so clearing must also rewrite what
            // is saved.
            Assert.Equal(Defaults, Read(n => game.Saved()[n]));
        }

        [Fact]
        public void SavedValuesOfEveryKindComeBackOnLoad()
        {
            using var game = new Game();
            Sfm(game, "SetIntAtIndex", "PLAYER_MONEY", 1234);
            Sfm(game, "SetBoolAtIndex", "TUTORIAL_5", true);
            Sfm(game, "SetFloatAtIndex", "SETTINGS_VOLUME_MUSIC", 0.35f);
            Sfm(game, "SetStringAtIndex", "STORAGECHEST_2", "005006");
            game.Static("SaveFileManager", "SaveGame");
            // The int and the bool are changed again after saving, so LoadGame must put the saved
            // values back over the newer in-memory ones.
            Sfm(game, "SetIntAtIndex", "PLAYER_MONEY", 1);
            Sfm(game, "SetBoolAtIndex", "TUTORIAL_5", false);
            game.Static("SaveFileManager", "LoadGame");
            Assert.Equal(1234, Sfm(game, "GetIntAtIndex", "PLAYER_MONEY"));
            Assert.Equal(true, Sfm(game, "GetBoolAtIndex", "TUTORIAL_5"));
            Assert.Equal(0.35f, Sfm(game, "GetFloatAtIndex", "SETTINGS_VOLUME_MUSIC"));
            Assert.Equal("005006", Sfm(game, "GetStringAtIndex", "STORAGECHEST_2"));
            // The saved data holds the int as its decimal text.
            Assert.Equal("1234", game.Saved()["PLAYER_MONEY"]);
        }

        /// <summary>
        /// The check runs twice. Exactly the listed achievements out of 12 must then be set, and
        /// each only once, so a check that sets an achievement it already granted fails.
        /// </summary>
        private static void AssertUnlocked(Game game, string check, int[] unlocked)
        {
            game.Static("AchievementManager", check);
            game.Static("AchievementManager", check);
            int[] counts = Enumerable.Range(0, 12).Select(i => (int)game.Static("Steamworks.SteamUserStats", "SetAchievementCount", "ACHIEVEMENT_" + i)).ToArray();
            Assert.Equal(unlocked, Enumerable.Range(0, 12).Where(i => counts[i] > 0));
            Assert.All(unlocked, i => Assert.Equal(1, counts[i]));
        }

        /// <summary>
        /// Each row sits at or just below a threshold: total money of 300, 1000, 2500, 5000 and
        /// 10000 unlocks achievements 7 to 11 in turn, one more for each threshold reached.
        /// </summary>
        [Theory]
        [InlineData(299)]
        [InlineData(300, 7)]
        [InlineData(999, 7)]
        [InlineData(1000, 7, 8)]
        [InlineData(2499, 7, 8)]
        [InlineData(2500, 7, 8, 9)]
        [InlineData(4999, 7, 8, 9)]
        [InlineData(5000, 7, 8, 9, 10)]
        [InlineData(9999, 7, 8, 9, 10)]
        [InlineData(10000, 7, 8, 9, 10, 11)]
        public void MoneyTiersUnlockExactlyAtTheirThresholds(int total, params int[] unlocked)
        {
            using var game = new Game("PLAYER_MONEY_TOTAL=" + total);
            AssertUnlocked(game, "CheckTotalMoney", unlocked);
        }

        /// <summary>
        /// Sold-potion totals of 50, 100 and 250 unlock achievements 1, 2 and 3, while 49, 99 and
        /// 249 stay just below each threshold.
        /// </summary>
        [Theory]
        [InlineData(49)]
        [InlineData(50, 1)]
        [InlineData(99, 1)]
        [InlineData(100, 1, 2)]
        [InlineData(249, 1, 2)]
        [InlineData(250, 1, 2, 3)]
        public void PotionTiersUnlockExactlyAtTheirThresholds(int sold, params int[] unlocked)
        {
            using var game = new Game("PLAYER_SOLD_POTIONS_TOTAL=" + sold);
            AssertUnlocked(game, "CheckSoldPotions", unlocked);
        }

        /// <summary>
        /// The empty entry changes nothing, so all three shop achievements unlock. Each other row
        /// lowers one slot below the complete set, which must withhold exactly one of achievements
        /// 4, 5 and 6.
        /// </summary>
        [Theory]
        [InlineData("", 4, 5, 6)]
        [InlineData("SHOP_OBJECT_9=2", 4, 6)]
        [InlineData("SHOP_DECORATION_8=1", 4, 5)]
        [InlineData("PLAYER_SKIN_10=0", 5, 6)]
        public void ShopAchievementsNeedEverySlotAtItsMinimum(string shortOf, params int[] unlocked)
        {
            // Each digit becomes the saved count of the shop object or decoration at its position,
            // and all 11 skins are set to 1.
            string[] complete = "3223212233".Select((c, i) => "SHOP_OBJECT_" + i + "=" + c).Concat("1121112121".Select((c, i) => "SHOP_DECORATION_" + i + "=" + c))
                .Concat(Enumerable.Range(0, 11).Select(i => "PLAYER_SKIN_" + i + "=1")).ToArray();
            // The shortOf entry comes after the complete ones, and the test relies on the later
            // value for the same key taking effect.
            using var game = new Game(complete.Append(shortOf).ToArray());
            AssertUnlocked(game, "CheckShopItems", unlocked);
        }

        /// <summary>
        /// Rows combine preset mode, player count and decoration 8. In mode 0, one or three players
        /// both give Slime times of 40 to 80, and mode 1 gives 32 to 64. Decoration 8 changes Slime
        /// times to 44 to 88 and adds an EliteSlimeSpawner at 70 to 120.
        /// </summary>
        [Theory]
        [InlineData(0, 1, 0, "SlimeSpawner", 40, 80)]
        [InlineData(0, 3, 0, "SlimeSpawner", 40, 80)]
        [InlineData(1, 3, 0, "SlimeSpawner", 32, 64)]
        [InlineData(3, 2, 0, "ThiefSpawner", 40.5f, 81)]
        [InlineData(0, 1, 1, "SlimeSpawner", 44, 88)]
        [InlineData(0, 1, 1, "EliteSlimeSpawner", 70, 120)]
        public void EnemySpawnTimesFollowPresetPlayersAndDecorations(int mode, int players, int decoration, string spawner, float min, float max)
        {
            // Players 2 and 3 are enabled only when the count is above 1 and above 2, so players=2
            // enables player 2 alone.
            using var game = new Game(With("PLAYER_SHOP_LEVEL=9", "PRESET_MODE=" + mode, "SHOP_DECORATION_8=" + decoration,
                "PRESET_PLAYER_ENABLED_2=" + (players > 1 ? 1 : 0), "PRESET_PLAYER_ENABLED_3=" + (players > 2 ? 1 : 0)));
            game.Do(Enter(3));
            // SpawnTimeRange is read after 6 seconds of play; its x and y are compared as the
            // minimum and maximum to 3 decimal places.
            game.Do("seconds 6");
            object range = Field(game.Part(spawner, "NPCSpawnManager"), "SpawnTimeRange");
            Assert.Equal(min, (float)Field(range, "x"), 3);
            Assert.Equal(max, (float)Field(range, "y"), 3);
            if (spawner == "EliteSlimeSpawner")
            {
                // Even after 130 more seconds, longer than the 120-second upper bound, no
                // EliteSlime(Clone) may exist in the scene.
                game.Do("seconds 130");
                Assert.StartsWith("not found", game.Show("EliteSlime(Clone)"));
            }
        }

        /// <summary>
        /// Rows give the wished colour, flask size, candy, tips and the expected pay. Red pays 10,
        /// Orange 12, Black 15 and White 25. A huge Blue flask pays 20, Green with candy pays 14,
        /// tips make Yellow pay 13, and Black with a huge flask and candy pays 36.
        /// </summary>
        [Theory]
        [InlineData("Red", false, false, false, 10)]
        [InlineData("Orange", false, false, false, 12)]
        [InlineData("Black", false, false, false, 15)]
        [InlineData("White", false, false, false, 25)]
        [InlineData("Blue", true, false, false, 20)]
        [InlineData("Green", false, true, false, 14)]
        [InlineData("Black", true, true, false, 36)]
        [InlineData("Yellow", false, false, true, 13)]
        public void CustomersPayByColourTierSizeCandyAndTips(string wish, bool huge, bool candy, bool tips, int paid)
        {
            // Tip rows set shop skill 1 to 2 and decoration 0 to 1; every other row sets both to
            // 0.
            using var game = new Game(With("PLAYER_SHOP_LEVEL=2", "SHOP_SKILL_1=" + (tips ? 2 : 0), "SHOP_DECORATION_0=" + (tips ? 1 : 0)));
            game.Do(Enter(2));
            game.Do("seconds 15");
            // NPC0 is looked up after 15 seconds of play. Its wish and flask size are then
            // overwritten, so each row controls them directly instead of using whatever the
            // customer chose.
            object npc = game.Static("UnityEngine.EngineHost", "FindAny", "NPC0"), colour = game.Static("ColorManager+ColorType", wish);
            Set(Game.Part(npc, "CustomerController"), "ItemWishColorType", colour);
            Set(Game.Part(npc, "CustomerController"), "WishHugeFlask", huge);
            // In candy rows, cloned item 8 is touched to the customer before the potion arrives.
            if (candy) game.Static("UnityEngine.EngineHost", "TriggerEnter", game.CloneItem(8), npc);
            object potion = game.CloneItem(huge ? 6 : 5);
            Set(Game.Part(potion, "ItemInfo"), "ItemColorType", colour);
            Set(Game.Part(potion, "ItemInfo"), "giveTips", tips);
            game.Static("UnityEngine.EngineHost", "TriggerEnter", potion, npc);
            // The pay must land in GamePlayManager.Money, and the money popup line must start with
            // a plus sign followed by the same amount.
            Assert.Equal(paid, Field(game.Part("GameManager", "GamePlayManager"), "Money"));
            Assert.StartsWith("Amount text=\"+" + paid + "\"", game.Line("NPC0/MoneyPopup", "Amount"));
        }

        [Fact]
        public void ARedCandyChangesTheWishAndABlueOneGivesTimeBack()
        {
            using var game = new Game(With("PLAYER_SHOP_LEVEL=2"));
            game.Do(Enter(2));
            game.Do("seconds 15");
            object npc = game.Static("UnityEngine.EngineHost", "FindAny", "NPC0"), customer = Game.Part(npc, "CustomerController");
            object wish = Field(customer, "ItemWishColorType");
            // Item 7 must change the customer's wish to something other than what it was.
            game.Static("UnityEngine.EngineHost", "TriggerEnter", game.CloneItem(7), npc);
            Assert.NotEqual(wish, Field(customer, "ItemWishColorType"));
            Set(customer, "WaitedTime", 500);
            // Starting from a WaitedTime of 500, item 9 brings it to 200 and then to 0. Each use
            // takes off 300, and the second use stops at zero instead of going to -100.
            game.Static("UnityEngine.EngineHost", "TriggerEnter", game.CloneItem(9), npc);
            Assert.Equal(200, Field(customer, "WaitedTime"));
            game.Static("UnityEngine.EngineHost", "TriggerEnter", game.CloneItem(9), npc);
            Assert.Equal(0, Field(customer, "WaitedTime"));
        }

        /// <summary>
        /// Rows give the shop level, the stage checked, the money earned and the level expected
        /// afterwards. At level 1, 40 money meets stage 1's goal but 39 does not, and only that
        /// raise asks for the shop tutorial. At level 5, stage 3 changes nothing even with 500,
        /// while stage 5 with 120 raises the level to 6.
        /// </summary>
        [Theory]
        [InlineData(1, 1, 40, 2, true)]
        [InlineData(1, 1, 39, 1, false)]
        [InlineData(5, 3, 500, 5, false)]
        [InlineData(5, 5, 120, 6, false)]
        public void TheHighestStageOpenedRaisesTheShopLevelAtItsGoal(int level, int stage, int money, int after, bool shopTutorial)
        {
            using var game = new Game(With("PLAYER_SHOP_LEVEL=" + level));
            object story = game.Part("MenuManager", "StoryManager");
            Set(story, "CurrentMoney", money);
            // CheckStageCondition is public, so GetMethod finds it without binding flags; it
            // judges the CurrentMoney set just above.
            story.GetType().GetMethod("CheckStageCondition").Invoke(story, new object[] { stage });
            Assert.Equal(after.ToString(), game.Saved()["PLAYER_SHOP_LEVEL"]);
            Assert.Equal(shopTutorial, game.Static("GameSettings", "ShopTutorialRequired"));
        }

        /// <summary>
        /// Feeds the values in order to an Average that keeps the last keep elements, then returns
        /// its mean.
        /// </summary>
        private static T Avg<T>(int keep, params T[] values)
        {
            var average = new Average<T>(keep);
            foreach (T v in values) average.AddElement(v);
            return average.GetAverage();
        }

        [Fact]
        public void AverageKeepsTheLastValuesOnly()
        {
            // With keep 3, only 1, 2 and 3 remain, so the first value 10 is dropped and the mean
            // is 2. The vector cases work the same way per component. A single value in a window
            // of two must throw ArgumentException.
            Assert.Equal(2f, Avg(3, 10f, 1f, 2f, 3f));
            Assert.Equal(new Vector2(2, 3), Avg(2, new Vector2(9, 9), new Vector2(1, 2), new Vector2(3, 4)));
            Assert.Equal(new Vector3(2, 3, 4), Avg(2, new Vector3(9, 9, 9), new Vector3(1, 2, 3), new Vector3(3, 4, 5)));
            Assert.Throws<ArgumentException>(() => Avg(2, 1));
        }

        /// <summary>
        /// Passes when the two vectors differ by less than 0.001 in length, and puts both into the
        /// failure message.
        /// </summary>
        private static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);

        /// <summary>
        /// The target is 5 units away at (3,0,4), so the direction is (0.6,0,0.8). The expected
        /// force is that direction times 60, the fixed time step and the scale: distanceFactor 2
        /// gives 10 times, and -2 gives a tenth. A rotate speed of 1 must give a torque of pi/2
        /// about y for the 90-degree turn.
        /// </summary>
        [Theory]
        [InlineData(60f, 0f, 0f, 1f)]
        [InlineData(60f, 0f, 2f, 10f)]
        [InlineData(60f, 0f, -2f, 0.1f)]
        [InlineData(0f, 1f, 0f, 0f)]
        public void ForceAndTorquePushTowardsTheTarget(float moveSpeed, float rotateSpeed, float distanceFactor, float scale)
        {
            Rigidbody body = new GameObject("Body").AddComponent<Rigidbody>();
            Transform target = new GameObject("Target").transform;
            target.position = new Vector3(3, 0, 4);
            target.rotation = Quaternion.Euler(0, 90, 0);
            PositioningHelper.MoveObjectWithForceToTarget(body, target, moveSpeed, rotateSpeed, null, distanceFactor);
            Near(new Vector3(0.6f, 0, 0.8f) * 60f * Time.fixedDeltaTime * scale, body.TotalForce);
            Near(new Vector3(0, Mathf.PI / 2, 0) * rotateSpeed, body.TotalTorque);
            // A zero speed must add no force or torque at all, rather than a zero-sized one.
            Assert.Equal(moveSpeed > 0 ? 1 : 0, body.Forces.Count);
            Assert.Equal(rotateSpeed > 0 ? 1 : 0, body.Torques.Count);
        }

        [Fact]
        public void TurningToTheTargetIsTakenInWorldAxes()
        {
            Rigidbody body = new GameObject("Body").AddComponent<Rigidbody>();
            body.transform.rotation = Quaternion.Euler(0, 0, 90);
            Transform target = new GameObject("Target").transform;
            // The target is the body's rotation turned 90 degrees about world y. The torque must
            // be about world y, not about the body's own y axis, which the 90-degree roll about z
            // has tilted.
            target.rotation = Quaternion.Euler(0, 90, 0) * body.transform.rotation;
            PositioningHelper.MoveObjectWithForceToTarget(body, target, 0f, 1f);
            Near(new Vector3(0, Mathf.PI / 2, 0), body.TotalTorque);

            GameObject obj = new GameObject("Obj");
            Transform offset = new GameObject("Offset").transform;
            offset.parent = obj.transform;
            offset.localPosition = new Vector3(1, 0, 0);
            offset.localRotation = Quaternion.Euler(0, 90, 0);
            target.position = new Vector3(5, 0, 2);
            // obj must be moved and turned so that its child offset, not obj itself, ends exactly
            // at the target's position and rotation.
            PositioningHelper.PlaceObjectAtOffset(obj, offset, target);
            Near(target.position, offset.position);
            Assert.True(offset.rotation == target.rotation);
        }

        [Fact]
        public void TheCandyMakerStillMakesCandyWhenItsDecorationsTakeAllItsTime()
        {
            using var game = new Game(With("SHOP_OBJECT_6=1"));
            game.Do(Enter(1));
            // CandyMakingBonus is set to 4 after entering the stage, yet a red herb placed in the
            // candy maker must still produce CandyRed within 2 seconds.
            Set(game.Part("GameManager", "GamePlayManager"), "CandyMakingBonus", 4);
            game.Do(Herb("PlantRed"), Use("CandyMaker"), new[] { "touch Herb(Clone) CandyMaker", "seconds 2" });
            Assert.Contains("CandyRed(Clone)", game.Show());
        }

        /// <summary>
        /// Rows give speed, distance and the expected move. At speed 60, a gap of 5 moves the body
        /// 1 unit and a gap of 0.5 snaps it onto the target, while speed 0.3 does not move it at
        /// all. In every row the rotation must match the target exactly.
        /// </summary>
        [Theory]
        [InlineData(60f, 5f, 1f)]
        [InlineData(60f, 0.5f, 0.5f)]
        [InlineData(0.3f, 5f, 0f)]
        public void MovingToTheTargetStepsSnapsOrSkips(float speed, float distance, float moved)
        {
            Rigidbody body = new GameObject("Body").AddComponent<Rigidbody>();
            Transform target = new GameObject("Target").transform;
            target.position = new Vector3(distance, 0, 0);
            target.rotation = Quaternion.Euler(0, 0, 90);
            PositioningHelper.MoveObjectToTarget(body, body.transform, target, speed, 1f / Time.fixedDeltaTime);
            Near(new Vector3(moved, 0, 0), body.position);
            Assert.True(body.rotation == target.rotation);
        }
    }
}
