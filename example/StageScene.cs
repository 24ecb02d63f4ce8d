// The stage scenes "1".."12" (one builder): the shop with its players, customer, workstations,
// chest, decorations, enemy spawners, versus map, HUD, pause menu and results screen.
using System.Collections.Generic;
using LorvaTec.General.Animation;
using LorvaTec.General.Components;
using LorvaTec.General.Objects;
using LorvaTec.Platform;
using UnityEngine;
using UnityEngine.UI;
using OT = ObjectController.OBJECTTYPE;
using CT = ColorManager.ColorType;
using SC = SaveFileConstants.SAVECONSTS;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds every object of a stage scene in dependency order. Common scene objects come
        /// first, then the prefabs the stations reference, the managers, the stations themselves,
        /// the UI, and finally the versus links, which need the HUD and result lists to exist.
        /// </summary>
        private static void Stage()
        {
            // The AudioManager is kept so the versus setup at the end can share its music source.
            Camera cam = Common(out AudioManager audio);
            // MenuManager applies the saved camera effects in every scene.
            Build.Obj("MenuManager").AddComponent<MenuManager>().MainCam = cam;

            // Prefabs: inactive templates kept out of the scene.
            GameObject herb = Item("Herb", ItemInfo.ITEMTYPE.Herb, ItemInfo.ITEMSIZE.Default, CT.Red, 1);
            GameObject dust = Item("Dust", ItemInfo.ITEMTYPE.Dust, ItemInfo.ITEMSIZE.Default, CT.Red);
            GameObject coal = Item("Coal", ItemInfo.ITEMTYPE.Coal, ItemInfo.ITEMSIZE.Default, CT.Black);
            // The last argument attaches tutorial 2 to the flask prefab, as herb carries tutorial
            // 1. Items without it pass the default -1 and get no tutorial.
            GameObject flask = Item("Flask", ItemInfo.ITEMTYPE.FlaskEmpty, ItemInfo.ITEMSIZE.Small, CT.White, 2);
            GameObject hugeFlask = Item("HugeFlask", ItemInfo.ITEMTYPE.FlaskEmpty, ItemInfo.ITEMSIZE.Large, CT.White);
            GameObject potion = Item("Potion", ItemInfo.ITEMTYPE.Potion, ItemInfo.ITEMSIZE.Small, CT.Red);
            GameObject hugePotion = Item("HugePotion", ItemInfo.ITEMTYPE.Potion, ItemInfo.ITEMSIZE.Large, CT.Red);
            GameObject candyRed = Item("CandyRed", ItemInfo.ITEMTYPE.Candy, ItemInfo.ITEMSIZE.Default, CT.Red);
            GameObject candyYellow = Item("CandyYellow", ItemInfo.ITEMTYPE.Candy, ItemInfo.ITEMSIZE.Default, CT.Yellow);
            GameObject candyBlue = Item("CandyBlue", ItemInfo.ITEMTYPE.Candy, ItemInfo.ITEMSIZE.Default, CT.Blue);
            // Every chest built below receives this same array as its ItemPrefabs.
            GameObject[] storable = { herb, dust, coal, flask, hugeFlask, potion, hugePotion, candyRed, candyYellow, candyBlue };

            // Managers.
            GameObject managers = Build.Obj("GameManager");
            // GamePlayManager and StoryManager share the GameManager object, and StoryMan links
            // them directly.
            GamePlayManager game = managers.AddComponent<GamePlayManager>();
            StoryManager story = managers.AddComponent<StoryManager>();
            CustomerManager customers = Build.Obj("CustomerManager").AddComponent<CustomerManager>();
            managers.AddComponent<UIAnimationManager>();
            managers.AddComponent<GamepadManager>();
            managers.AddComponent<PlayerInputManager>();
            TutorialManager tutorials = managers.AddComponent<TutorialManager>();
            game.StoryMan = story;
            // Moods starts empty; nothing is added to it during the build.
            game.Moods = new List<float>();
            // The four waste objects become prefabs through Waste and are handed to the game
            // manager unplaced.
            game.GlassWaste = Waste("GlassWaste");
            game.FluidWaste = Waste("FluidWaste");
            game.DustWaste = Waste("DustWaste");
            game.FruitWaste = Waste("FruitWaste");

            // Players.
            PlayerManager playerManager = Build.Obj("PlayerManager").AddComponent<PlayerManager>();
            // Thirty-three skin sprites are loaded once for all players.
            playerManager.SkinSprites = Build.Sprs("Skin", 33);
            // Exactly four player controllers are always built, and the array, the follow targets
            // and the spawn points are filled in the same loop.
            playerManager.PlayerControllers = new PlayerController[4];
            var targets = new List<GameObject>();
            for (int i = 0; i < 4; i++)
            {
                // Index 0 is named "Player", and the others "Player2" to "Player4".
                PlayerController p = Player(i == 0 ? "Player" : "Player" + (i + 1), i);
                playerManager.PlayerControllers[i] = p;
                targets.Add(p.gameObject);
                // Spawn points sit at x = i - 1 (so -1, 0, 1, 2) on z = -2. Their one-based number
                // goes in ObjectInts[0], which Station always allocates with length 1.
                Station(OT.SpawnPointPlayer, "PlayerSpawn" + (i + 1), i - 1, -2).ObjectInts[0] = i + 1;
            }
            CameraController follow = cam.gameObject.AddComponent<CameraController>();
            follow.FollowTarget = true;
            // The camera follows all four player objects gathered in the loop.
            follow.Targets = targets;

            // The customer walks from its spawn point to the counter (Dest1) and back.
            CustomerController npc = Customer(game);
            // Only one customer is ever created, and the CustomerManager gets a one-element array.
            customers.Customers = new[] { npc };
            Station(OT.SpawnPointCustomer, "CustomerSpawn", 0, 8).ObjectInts[0] = 1;
            for (int i = 0; i < 3; i++)
            {
                // The three customer targets sit at x = -1, 0, 1 on z = 4 and are numbered 1 to 3
                // in ObjectInts[0].
                Station(OT.TargetPointCustomer, "CustomerTarget" + i, i - 1, 4).ObjectInts[0] = i + 1;
            }
            // The sphere is placed at x = 1, z = 5 with a renderer using the "CrystalSphere"
            // sprite.
            SpriteRenderer sphere = Build.Rend(Build.Obj("CrystalSphere", null, 1, 5), "CrystalSphere");
            game.CrystalSphereDecorationSprites = new[] { sphere };

            // Maps: one of the two is kept by GamePlayManager, the versus map by VersusManager.
            game.SinglePlayerMap = Build.Obj("SinglePlayerMap", active: false);
            game.CoopPlayerMap = Build.Obj("CoopPlayerMap", active: false);
            // Each map holds its own counter at z = 3.5, so the counter follows whichever map is
            // active.
            Build.Obj("Counter", game.SinglePlayerMap.transform, 0, 3.5f, "Solid");
            Build.Obj("LongCounter", game.CoopPlayerMap.transform, 0, 3.5f, "Solid");
            // The floor at z = -6 carries the GroundDestroyer tag and a box collider.
            Build.Box(Build.Obj("Floor", null, 0, -6, "GroundDestroyer"));

            // Workstations, ObjectItems as ObjectController indexes them: one builder a kind.
            ObjectController Plant(string name, CT color, float x, float z)
            {
                // Plants get a progress slider; ObjectItems holds the herb prefab at 0 and the
                // particle object at 1.
                ObjectController plant = Station(OT.Plant, name, x, z, true);
                plant.ObjectColorType = color;
                plant.ObjectItems = new[] { herb, Build.Particles("Particles", plant.transform).gameObject };
                return plant;
            }
            ObjectController Mortar(string name, float x, float z)
            {
                ObjectController mortar = Station(OT.MortarAndPestle, name, x, z, true);
                // Mortars produce dust, in the same two-slot layout as plants.
                mortar.ObjectItems = new[] { dust, Build.Particles("Particles", mortar.transform).gameObject };
                return mortar;
            }
            ObjectController Furnace(string name, float x, float z)
            {
                ObjectController furnace = Station(OT.Furnace, name, x, z, true);
                // The furnace's Fire and Smoke children start inactive, and Idle starts active.
                furnace.ObjectItems = new[] { coal, Build.Particles("Particles", furnace.transform).gameObject,
                    Build.Obj("Fire", furnace.transform, active: false), Build.Obj("Smoke", furnace.transform, active: false), Build.Obj("Idle", furnace.transform) };
                return furnace;
            }
            ObjectController Inverter(string name, float x, float z)
            {
                ObjectController inverter = Station(OT.ColorInverter, name, x, z, true);
                // Beyond the usual first two slots, Swirl and Glow start inactive at 2 and 3 and
                // Idle is at 4. Dust is at 5, hugePotion at 6 and DarkParticles at 7.
                inverter.ObjectItems = new[] { potion, Build.Particles("Particles", inverter.transform).gameObject,
                    Build.Obj("Swirl", inverter.transform, active: false), Build.Obj("Glow", inverter.transform, active: false),
                    Build.Obj("Idle", inverter.transform), dust, hugePotion, Build.Particles("DarkParticles", inverter.transform).gameObject };
                return inverter;
            }
            ObjectController CandyMaker(string name, float x, float z)
            {
                ObjectController candy = Station(OT.CandyMaker, name, x, z, true);
                // Slot 0 is left null, and the three candy prefabs sit at 2, 3 and 4 in red,
                // yellow, blue order.
                candy.ObjectItems = new[] { null, Build.Particles("Particles", candy.transform).gameObject, candyRed, candyYellow, candyBlue };
                return candy;
            }
            ObjectController FlaskBox(string name, GameObject flaskPrefab, float x, float z)
            {
                // A flask box has no progress slider, and its only item is the flask prefab passed
                // in: either flask or hugeFlask below.
                ObjectController box = Station(OT.FlaskBox, name, x, z);
                box.ObjectItems = new[] { flaskPrefab };
                return box;
            }
            ObjectController Chest(string name, int slot, float x, float z)
            {
                ObjectController chest = Station(OT.Chest, name, x, z);
                // A single empty item slot is created. The slot number is stored one-based in
                // ObjectInts[0] and zero-based in chestIndex; for example, slot 2 gives
                // ObjectInts[0] = 2 and chestIndex = 1.
                chest.ObjectItems = new GameObject[1];
                chest.ObjectInts[0] = slot;
                chest.ObjectSprites = new[] { Build.Spr("ChestEmpty"), Build.Spr("ChestFull") };
                ChestController store = chest.gameObject.AddComponent<ChestController>();
                store.ItemPrefabs = storable;
                store.chestIndex = slot - 1;
                return chest;
            }

            // The brewing stand: water tank, dust tank and flask holder point at each other (4, 5, 6).
            // The holder hides while a flask waits on it; its stand-in (9), a flask box of four items,
            // gives the flask back (item 0, set by the holder) or brings the holder back (item 3) to brew.
            ObjectController[] BrewingStand(string suffix, float x, float z)
            {
                ObjectController water = Station(OT.BrewingStandWaterTank, "WaterTank" + suffix, x, z);
                ObjectController dustTank = Station(OT.BrewingStandDustTank, "DustTank" + suffix, x + 1, z);
                // The three parts stand side by side at x, x + 1 and x + 2. Only the holder gets a
                // progress slider.
                ObjectController holder = Station(OT.BrewingStandFlaskHolder, "FlaskHolder" + suffix, x + 2, z, true);
                // standIn takes the holder's exact position and starts inactive.
                ObjectController standIn = Station(OT.FlaskBox, "FlaskStandIn" + suffix, x + 2, z);
                standIn.gameObject.SetActive(false);
                // Seven slots let indices 4 to 6 hold the cross-references; the slots not set here
                // stay null.
                water.ObjectItems = new GameObject[7];
                water.ObjectItems[1] = Build.Particles("Particles", water.transform).gameObject;
                water.ObjectItems[2] = Build.Obj("Water", water.transform, active: false);
                water.ObjectItems[3] = Build.Obj("WaterSurface", water.transform, active: false);
                dustTank.ObjectItems = new GameObject[7];
                GameObject dustVisual = Build.Obj("Dust", dustTank.transform, active: false);
                Build.Rend(dustVisual, "DustInTank");
                dustTank.ObjectItems[1] = dustVisual;
                // Ten holder slots: potion at 0, SmallFlask at 1, HugeFlask at 7, hugePotion at 8
                // and standIn at 9. Slots 2 and 3 stay null, and 4 to 6 are filled by the loop
                // below.
                holder.ObjectItems = new GameObject[10];
                holder.ObjectItems[0] = potion;
                holder.ObjectItems[1] = Build.Obj("SmallFlask", holder.transform, active: false);
                holder.ObjectItems[7] = Build.Obj("HugeFlask", holder.transform, active: false);
                holder.ObjectItems[8] = hugePotion;
                holder.ObjectItems[9] = standIn.gameObject;
                // Every part, including the one being filled, gets the same three references at 4,
                // 5 and 6.
                foreach (ObjectController part in new[] { water, dustTank, holder })
                {
                    part.ObjectItems[4] = water.gameObject;
                    part.ObjectItems[5] = dustTank.gameObject;
                    part.ObjectItems[6] = holder.gameObject;
                }
                // Slots 1 and 2 hold the small and huge flask prefabs, between the holder-set slot
                // 0 and the holder at 3.
                standIn.ObjectItems = new[] { null, flask, hugeFlask, holder.gameObject };
                // Only the three working parts are returned, so Lock never receives standIn, and
                // index 2 is always the holder.
                return new[] { water, dustTank, holder };
            }

            // What a new game has.
            Station(OT.Well, "Well", -4, 0);
            // This colour order is reused for the shop plants, which index it with n - 1.
            CT[] plantColors = { CT.Red, CT.Yellow, CT.Blue };
            for (int i = 0; i < 3; i++)
            {
                // The starting plants stand at x = -4, -3, -2 on z = 2.
                Plant("Plant" + plantColors[i], plantColors[i], i - 4, 2);
            }
            Tutorial(Mortar("Mortar", 1, 2).gameObject, 2);
            // Element 2 of BrewingStand's result is the flask holder, which receives tutorial 3.
            Tutorial(BrewingStand("", 1, -1)[2].gameObject, 3);
            FlaskBox("FlaskBox", flask, 4, -1);
            Station(OT.Trash, "Trash", -4, -2);
            // The starting chest takes slot 1, so chests bought later start at slot 2.
            Chest("Chest", 1, -4, -3);

            // Each shop card unlocks one more of what its tooltip names per unit of its stock, on a row
            // of its own. The watering can card fills the bucket fuller instead (WateringCanController).
            string Nth(int n) => n == 1 ? "" : n.ToString();
            // Each unit n sits at x = n * 4 - 8 (-4, 0, 4, ...) on the card's own row. Plant
            // colours come from plantColors[n - 1], so this stock must not exceed three.
            for (int n = 1; n <= ShopObjectStock[0]; n++) Lock(SC.SHOP_OBJECT_0, n, Plant("Plant" + plantColors[n - 1] + "2", plantColors[n - 1], n * 4 - 8, -4));
            for (int n = 1; n <= ShopObjectStock[1]; n++) Lock(SC.SHOP_OBJECT_1, n, Mortar("Mortar" + (n + 1), n * 4 - 8, -5));
            // Each bought brewing stand takes suffix n + 1. All three of its parts are locked
            // together through Lock's params array.
            for (int n = 1; n <= ShopObjectStock[2]; n++) Lock(SC.SHOP_OBJECT_2, n, BrewingStand((n + 1).ToString(), n * 4 - 8, -6));
            for (int n = 1; n <= ShopObjectStock[3]; n++) Lock(SC.SHOP_OBJECT_3, n, FlaskBox("HugeFlaskBox" + Nth(n), hugeFlask, n * 4 - 8, -7));
            for (int n = 1; n <= ShopObjectStock[4]; n++) Lock(SC.SHOP_OBJECT_4, n, Furnace("Furnace" + Nth(n), n * 4 - 8, -8));
            // Chest unit n takes slot n + 1, so slots never collide with the starting chest.
            for (int n = 1; n <= ShopObjectStock[5]; n++) Lock(SC.SHOP_OBJECT_5, n, Chest("Chest" + (n + 1), n + 1, n * 4 - 8, -9));
            for (int n = 1; n <= ShopObjectStock[6]; n++) Lock(SC.SHOP_OBJECT_6, n, CandyMaker("CandyMaker" + Nth(n), n * 4 - 8, -10));
            for (int n = 1; n <= ShopObjectStock[7]; n++) Lock(SC.SHOP_OBJECT_7, n, Inverter("ColorInverter" + Nth(n), n * 4 - 8, -11));
            for (int n = 1; n <= ShopObjectStock[9]; n++) Lock(SC.SHOP_OBJECT_9, n, Station(OT.Well, "Well" + (n + 1), n * 4 - 8, -12));

            // Decorations: one per unit bought in the shop, the gift code's, and one that only stands in December.
            OT[] decorations = { OT.Decoration_Tips, OT.Decoration_GoldAtEnd, OT.Decoration_FasterCustomers, OT.Decoration_FasterPlants,
                OT.Decoration_FasterCandy, OT.Decoration_LongerStayCustomers, OT.Decoration_PotionBrewing,
                OT.Decoration_LowerEnemySpawnGhosts, OT.Decoration_LowerEnemySpawnSlimes, OT.Decoration_LowerEnemySpawnThieves };
            for (int i = 0; i < decorations.Length; i++)
            {
                for (int n = 1; n <= ShopDecorationStock[i]; n++)
                {
                    // Substring(11) removes the eleven-character "Decoration_" prefix, so
                    // "Decoration_Tips" becomes "Tips". Decoration i sits at x = i - 5, rising in
                    // z with each unit. It unlocks through the ObjectController's own flags on
                    // condition SHOP_DECORATION_0 + i with value n.
                    Unlock(Station(decorations[i], decorations[i].ToString().Substring(11) + Nth(n), i - 5, 5 + n), SC.SHOP_DECORATION_0 + i, n);
                }
            }
            // The gift decoration unlocks on condition GIFTCODE_2 with value 1.
            Unlock(Station(OT.Unknown, "GiftDecoration", 5, 6), SC.GIFTCODE_2, 1);
            GameObject tree = Station(OT.Unknown, "WinterTree", 6, 6).gameObject;
            UnlockableObject treeUnlock = tree.AddComponent<UnlockableObject>();
            treeUnlock.UnlockCondition = SC.PLAYER_SHOP_LEVEL;
            treeUnlock.UnlockMonth = 12;
            treeUnlock.EnableItemsCheck = true;
            // The tree's UnlockableObject is given an empty DestroyWhenUnlock list, just as Lock
            // gives its parts.
            treeUnlock.DestroyWhenUnlock = new GameObject[0];
            Build.Obj("Candle", null, -5, 5).AddComponent<LightSource>();
            // The shelf is solid and plays the "Knock" clip through SoundOnCollision.
            SoundOnCollision knock = Build.Obj("Shelf", null, -6, 0, "Solid").AddComponent<SoundOnCollision>();
            knock.ImpactSound = AudioClip.Create("Knock");
            GameObject sign = Build.Obj("Sign", null, 0, 7);
            SetAnimationTriggerByTime opening = sign.AddComponent<SetAnimationTriggerByTime>();
            // The sign's timed trigger drives an Animator added to the same object.
            opening.TargetAnimator = sign.AddComponent<Animator>();
            sign.AddComponent<CallbackOnAnimationEvent>();

            // The bucket the players carry to the well, the plants and the water tank.
            GameObject bucket = Build.Obj("Bucket", null, -3, -1, "Item");
            Build.Box(bucket);
            ItemInfo bucketInfo = bucket.AddComponent<ItemInfo>();
            bucketInfo.ItemType = ItemInfo.ITEMTYPE.BucketEmpty;
            bucketInfo.ItemSpriteRenderer = Build.Rend(bucket, "BucketEmpty");
            // ItemInfo swaps between two sprites, and WateringCanController uses two four-frame
            // sets on the same renderer.
            bucketInfo.ItemSprites = new[] { Build.Spr("BucketEmpty"), Build.Spr("BucketFull") };
            WateringCanController can = bucket.AddComponent<WateringCanController>();
            can.Renderer = bucketInfo.ItemSpriteRenderer;
            can.SpritesEmpty = Build.Sprs("BucketEmpty", 4);
            can.SpritesFull = Build.Sprs("BucketFull", 4);
            Tutorial(bucket, 0);

            // Enemies.
            GameObject slime = Enemy("Slime", NPCController.NPCType.Slime, 0, 30);
            // The elite slime is built like the slime with the elite flag set.
            GameObject eliteSlime = Enemy("EliteSlime", NPCController.NPCType.Slime, 0, 30);
            NPCController elite = eliteSlime.GetComponent<NPCController>();
            elite.elite = true;
            // Its after-kill spawner is a child of the elite object, requires level 99, and spawns
            // plain slimes.
            elite.spawnerAfterKill = Spawner("Splitter", eliteSlime.transform, NPCSpawnManager.SpawnPresetType.None, 99, slime);
            GameObject ghostLeft = Enemy("GhostLeft", NPCController.NPCType.Ghost, 3, 20);
            GameObject ghostRight = Enemy("GhostRight", NPCController.NPCType.Ghost, 1, 20);
            GameObject thief = Enemy("Thief", NPCController.NPCType.Thief, 0, 40);
            thief.GetComponent<NPCController>().MoveRandom = true;
            thief.GetComponent<NPCController>().AvoidObstacles = true;
            // Each spawner gets its preset, level requirement and the decoration type that
            // influences it. Both slime spawners share the slime decoration.
            Spawner("SlimeSpawner", null, NPCSpawnManager.SpawnPresetType.Slimes, 3, slime, OT.Decoration_LowerEnemySpawnSlimes);
            Spawner("EliteSlimeSpawner", null, NPCSpawnManager.SpawnPresetType.SlimesElite, 9, eliteSlime, OT.Decoration_LowerEnemySpawnSlimes);
            Spawner("GhostSpawnerLeft", null, NPCSpawnManager.SpawnPresetType.GhostsLeft, 5, ghostLeft, OT.Decoration_LowerEnemySpawnGhosts);
            Spawner("GhostSpawnerRight", null, NPCSpawnManager.SpawnPresetType.GhostsRight, 7, ghostRight, OT.Decoration_LowerEnemySpawnGhosts);
            Spawner("ThiefSpawner", null, NPCSpawnManager.SpawnPresetType.Thieves, 4, thief, OT.Decoration_LowerEnemySpawnThieves);

            // HUD, pause menu and results screen.
            Transform canvas = Build.Ui("Canvas", null).transform;
            Transform hud = Build.Ui("HUD", canvas).transform;
            game.TimePanel = Build.Ui("TimePanel", hud).gameObject;
            // TimeSecoundsTexts is the field name as the manager declares it.
            game.TimeSecoundsTexts = new[] { Build.Label("Time", game.TimePanel.transform) };
            game.CustomerCountPanel = Build.Ui("CustomerCountPanel", hud).gameObject;
            game.NeededCustomerCountTexts = new[] { Build.Label("Customers", game.CustomerCountPanel.transform) };
            game.StoryProgressElement = Build.Ui("StoryProgress", hud, false).gameObject;
            Build.Label("Goal", game.StoryProgressElement.transform);
            // The HUD money label is later added to TotalMoneyTexts, so it is updated together
            // with the results total.
            Text hudMoney = Build.Label("Money", hud);
            ActivateComponentByTime opened = Build.Obj("Opened", hud).AddComponent<ActivateComponentByTime>();
            // The "Open!" label is the component switched off after the value 4 set below.
            opened.TargetComponent = Build.Label("Text", opened.transform, "Open!");
            opened.DeactivateAfter = 4;
            game.ExpSlider = Build.Sld("Exp", hud, 3);
            game.LevelTexts = new[] { Build.Label("Level", hud, "1") };
            // The hint loop fills all twelve SoftTutorials slots; both counts must match.
            tutorials.SoftTutorials = new GameObject[12];
            Transform hints = Build.Ui("Hints", hud).transform;
            for (int i = 0; i < 12; i++) tutorials.SoftTutorials[i] = Build.Ui("Hint" + i, hints).gameObject;

            // The pause menu starts hidden.
            game.Menu = Build.Ui("PauseMenu", canvas, false).gameObject;
            Build.Btn("ResumeButton", game.Menu.transform, () => game.Menu.SetActive(false));
            // Quit first hides the menu, then loads scene 0, which Register names MainMenu.
            Build.Btn("QuitButton", game.Menu.transform, () => game.Menu.SetActive(false), () => PlatformManager.Instance.LoadScene(0, true));

            game.ResultsScreen = Build.Ui("ResultsScreen", canvas, false).gameObject;
            Transform results = game.ResultsScreen.transform;
            GameObject defaultList = Build.Ui("DefaultResults", results).gameObject;
            // These labels sit in defaultList, which VersusManager also receives as its default
            // results list.
            game.CustomerCountTexts = new[] { Build.Label("Customers", defaultList.transform) };
            game.MoneyTexts = new[] { Build.Label("Money", defaultList.transform) };
            game.TotalMoneyTexts = new[] { Build.Label("TotalMoney", defaultList.transform), hudMoney };
            game.MoodSlider = Build.Sld("Mood", defaultList.transform, 1);
            // The OK button returns to scene 0 in the same way as Quit.
            game.OkButton = Build.Btn("OkButton", results, () => PlatformManager.Instance.LoadScene(0, true));

            // Versus mode: two sides serving one customer.
            VersusManager versus = Build.Obj("VersusManager").AddComponent<VersusManager>();
            // GamePlayManager and VersusManager hold references to each other.
            game.versusman = versus;
            versus.gameplaymanager = game;
            versus.NPC = npc.gameObject;
            // DefaultMap starts active and VersusMap inactive; only the versus map holds the solid
            // Divider.
            versus.DefaultMap = Build.Obj("DefaultMap");
            versus.VersusMap = Build.Obj("VersusMap", active: false);
            Build.Obj("Divider", versus.VersusMap.transform, 0, 0, "Solid");
            // Versus mode shares the music source created by Common and is given its own clip.
            versus.MusicSource = audio.MusicSource;
            versus.VersusMusic = AudioClip.Create("VersusMusic", 120f);
            game.VersusUI = Build.Ui("VersusUI", hud, false).gameObject;
            versus.LeftCustomersCountTexts = new[] { Build.Label("LeftCount", game.VersusUI.transform) };
            versus.RightCustomersCountTexts = new[] { Build.Label("RightCount", game.VersusUI.transform) };
            versus.LeftCustomersMoodSlider = Build.Sld("LeftMood", game.VersusUI.transform, 10);
            versus.RightCustomersMoodSlider = Build.Sld("RightMood", game.VersusUI.transform, 10);
            versus.DefaultModeResultsList = defaultList;
            // The versus results list starts hidden next to the default list under the same
            // results screen.
            versus.VersusModeResultsList = Build.Ui("VersusResults", results, false).gameObject;
            versus.LeftResultsText = Build.Label("LeftResult", versus.VersusModeResultsList.transform);
            versus.RightResultsText = Build.Label("RightResult", versus.VersusModeResultsList.transform);
            versus.LeftCustomersMoodResultsSlider = Build.Sld("LeftMood", versus.VersusModeResultsList.transform, 10);
            versus.RightCustomersMoodResultsSlider = Build.Sld("RightMood", versus.VersusModeResultsList.transform, 10);
        }

        private static PlayerController Player(string name, int index)
        {
            // Each player has a collider and a Rigidbody without gravity.
            GameObject go = Build.Obj(name, null, "Player");
            Build.Box(go, false);
            go.AddComponent<Rigidbody>().useGravity = false;
            PlayerController p = go.AddComponent<PlayerController>();
            p.PlayerIndex = index;
            // The renderer starts on "Skin0", while CharacterSprites is three empty slots.
            p.CharacterSpriteRenderer = Build.Rend(Build.Obj("Sprite", go.transform), "Skin0");
            p.CharacterSprites = new Sprite[3];
            p.HoldingItemSlot = Build.Obj("HoldSlot", go.transform, 0, 0.5f).transform;
            // Three item triggers sit beside the player at (1, 0), below at (0, -1) and above at
            // (0, 1).
            p.PlayerItemTriggerSide = Trigger("TriggerSide", go.transform, 1, 0);
            p.PlayerItemTriggerDown = Trigger("TriggerDown", go.transform, 0, -1);
            p.PlayerItemTriggerUp = Trigger("TriggerUp", go.transform, 0, 1);
            p.TriggerIndicator = Build.Obj("TriggerIndicator", go.transform, active: false);
            return p;
        }

        private static PlayerItemTrigger Trigger(string name, Transform player, float x, float z)
        {
            // Each trigger is a child of the player with its own box collider and
            // PlayerItemTrigger.
            GameObject go = Build.Obj(name, player, x, z);
            Build.Box(go);
            return go.AddComponent<PlayerItemTrigger>();
        }

        private static CustomerController Customer(GamePlayManager game)
        {
            // The customer starts at x = 0, z = 8, the same place as the CustomerSpawn marker.
            GameObject go = Build.Obj("NPC0", null, 0, 8, "Customer");
            Build.Box(go);
            CustomerController c = go.AddComponent<CustomerController>();
            c.Character = go;
            GameObject body = Build.Obj("Sprite", go.transform);
            c.CharacterSpriteRenderer = Build.Rend(body, "Customer");
            c.CharacterSprites = Build.Sprs("Customer", 2);
            // The sprite animator drives the same renderer as the controller and starts with two
            // empty frames.
            c.spriteanimator = body.AddComponent<SpriteAnimator>();
            c.spriteanimator.ObjectSpriteRenderer = c.CharacterSpriteRenderer;
            c.spriteanimator.ObjectSprites = new Sprite[2];
            c.AnimationSprites = Build.Sprs("CustomerSkin", 22);
            c.WishBuble = Build.Obj("WishBubble", go.transform, active: false);
            Build.Rend(c.WishBuble, "WishBubble");
            // The small wish flask starts visible and the huge one hidden, each with its own wish
            // sprite.
            c.WishFlasks = new[] { Build.Obj("SmallFlask", c.WishBuble.transform), Build.Obj("HugeFlask", c.WishBuble.transform, active: false) };
            c.ItemWishSpriteRenderer = new[] { Build.Rend(c.WishFlasks[0], "FlaskWish"), Build.Rend(c.WishFlasks[1], "HugeFlaskWish") };
            c.HoldingItemSlot = Build.Obj("HoldSlot", go.transform).transform;
            // The six wishable colours are the three primaries followed by three mixes.
            c.PossibleColorTypeWishes = new[] { CT.Red, CT.Yellow, CT.Blue, CT.Orange, CT.Green, CT.Purple };
            c.DestinationPoints = new Transform[3];
            // Three new Dest objects are created at the default position. TargetDestinationIndex 1
            // selects Dest1.
            for (int i = 0; i < 3; i++) c.DestinationPoints[i] = Build.Obj("Dest" + i).transform;
            c.TargetDestinationIndex = 1;
            c.MoodSpriteRenderer = Build.Rend(Build.Obj("Mood", go.transform, active: false), "Mood");
            c.MoodSprites = new[] { Build.Spr("MoodSad"), Build.Spr("MoodNeutral"), Build.Spr("MoodHappy") };
            c.Shadow = Build.Obj("Shadow", go.transform);
            // The timer panel starts inactive, with its fill image inside it.
            c.TimerObject = Build.Ui("Timer", go.transform, false).gameObject;
            c.TimerImage = Build.Img("TimerFill", c.TimerObject.transform);
            GameObject popup = Build.Obj("MoneyPopup", go.transform);
            c.moneyPopup = popup.AddComponent<MoneyPopup>();
            c.moneyPopup.MoneyText = Build.Label("Amount", popup.transform);
            return c;
        }

        /// <summary>
        /// A workstation or marker: ObjectController with its sprite, trigger, empty inspector arrays
        /// and, for stations that take time, a progress slider.
        /// </summary>
        private static ObjectController Station(OT type, string name, float x, float z, bool progress = false)
        {
            // Every station is tagged Solid, has a box collider, and uses a sprite named after the
            // object.
            GameObject go = Build.Obj(name, null, x, z, "Solid");
            Build.Box(go);
            ObjectController oc = go.AddComponent<ObjectController>();
            oc.ObjectType = type;
            oc.ObjectSpriteRender = Build.Rend(go, name);
            oc.ObjectItems = new GameObject[0];
            oc.ObjectTexts = new string[0];
            // ObjectInts always has one slot and ObjectBools three, so callers can write
            // ObjectInts[0] directly. The other arrays start empty and are replaced by callers as
            // needed.
            oc.ObjectInts = new int[1];
            oc.ObjectFloats = new float[0];
            oc.ObjectBools = new bool[3];
            oc.ObjectSprites = new Sprite[0];
            if (progress)
            {
                // Only stations built with progress get the slider, which starts hidden.
                oc.ProgressSlider = Build.Sld("Progress", go.transform, 1);
                oc.ProgressSlider.gameObject.SetActive(false);
            }
            return oc;
        }

        private static void Unlock(ObjectController oc, SC condition, int value)
        {
            // Marks the controller itself as unlockable, unlike Lock, which adds a separate
            // UnlockableObject component.
            oc.Unlockable = true;
            oc.UnlockCondition = condition;
            oc.UnlockConditionValue = value;
        }

        /// <summary>
        /// Parts of a station that the shop card unlocks from that unit of stock on; locked, each
        /// shows the locked sprite and does nothing.
        /// </summary>
        private static void Lock(SC card, int unit, params ObjectController[] parts)
        {
            foreach (ObjectController part in parts)
            {
                // Each part gets its own component with the same card and unit, so a brewing
                // stand's three parts unlock together.
                UnlockableObject unlock = part.gameObject.AddComponent<UnlockableObject>();
                unlock.UnlockCondition = card;
                unlock.UnlockConditionValue = unit;
                unlock.LockedGraphic = Build.Spr("Locked");
                unlock.DestroyWhenUnlock = new GameObject[0];
            }
        }

        /// <summary>
        /// A tutorial shown once, with its panel and close button inside the caller's object.
        /// </summary>
        private static void Tutorial(GameObject go, int index)
        {
            TutorialCaller caller = go.AddComponent<TutorialCaller>();
            // The caller starts disabled, with its panel inactive inside the object.
            caller.enabled = false;
            caller.TutorialIndex = index;
            caller.TutorialPanel = Build.Ui("Tutorial", go.transform, false).gameObject;
            Build.Rend(caller.TutorialPanel, "TutorialBubble");
            Build.Label("Text", caller.TutorialPanel.transform, "Tutorial " + index);
            // The close button calls this caller's CloseTutorial.
            Build.Btn("CloseButton", caller.TutorialPanel.transform, caller.CloseTutorial);
        }

        private static GameObject Item(string name, ItemInfo.ITEMTYPE type, ItemInfo.ITEMSIZE size, CT color, int tutorial = -1)
        {
            GameObject go = Build.Obj(name, null, "Item");
            Build.Box(go);
            // ItemInfo uses a single sprite named after the item.
            ItemInfo info = go.AddComponent<ItemInfo>();
            info.ItemType = type;
            info.ItemSize = size;
            info.ItemColorType = color;
            info.ItemSpriteRenderer = Build.Rend(go, name);
            info.ItemSprites = new[] { Build.Spr(name) };
            // The tutorial is attached before MakePrefab, as part of building the object.
            if (tutorial >= 0) Tutorial(go, tutorial);
            EngineHost.MakePrefab(go);
            return go;
        }

        private static GameObject Waste(string name)
        {
            GameObject go = Build.Obj(name);
            Build.Rend(go, name);
            // Waste objects have only a renderer and ItemFadeOut before becoming prefabs.
            go.AddComponent<ItemFadeOut>();
            EngineHost.MakePrefab(go);
            return go;
        }

        private static GameObject Enemy(string name, NPCController.NPCType type, int moveState, float lifeTime)
        {
            GameObject go = Build.Obj(name, null, "Enemy");
            Build.Box(go);
            NPCController npc = go.AddComponent<NPCController>();
            npc.Type = type;
            npc.MoveState = moveState;
            // Every enemy moves at the same speed, 0.05. Only the type, move state and lifetime
            // differ between calls.
            npc.MovementSpeed = 0.05f;
            npc.LifeTime = lifeTime;
            npc.CharacterSpriteRenderer = Build.Rend(Build.Obj("Sprite", go.transform), name);
            npc.CharacterSprites = Build.Sprs(name, 4);
            npc.HoldingItemSlot = Build.Obj("HoldSlot", go.transform).transform;
            npc.WalkParticles = Build.Particles("WalkParticles", go.transform);
            npc.SpawnParticles = Build.Particles("SpawnParticles", go.transform);
            npc.DespawnParticles = Build.Particles("DespawnParticles", go.transform);
            // Empty lists and arrays are set here, so these fields are never null.
            npc.OtherParticles = new ParticleSystem[0];
            npc.RandomSpriteColors = new[] { Color.white };
            npc.InfluencedPlayerControllersList = new List<PlayerController>();
            EngineHost.MakePrefab(go);
            return go;
        }

        private static NPCSpawnManager Spawner(string name, Transform parent, NPCSpawnManager.SpawnPresetType preset, int level, GameObject prefab, OT influence = OT.Unknown)
        {
            GameObject go = Build.Obj(name, parent);
            NPCSpawnManager spawner = go.AddComponent<NPCSpawnManager>();
            // Each spawner has a single prefab and a single spawn point at z = 5, relative to the
            // spawner. Its delay is always 5.
            spawner.NPCPrefabs = new[] { prefab };
            spawner.SpawnPositions = new[] { Build.Obj("SpawnPoint", go.transform, 0, 5).transform };
            spawner.SpawnTimeDelay = 5;
            spawner.LevelRequirement = level;
            spawner.SpawnRatePreset = preset;
            // Spawners built without an influence keep OT.Unknown.
            spawner.InfluencedByObjectType = influence;
            return spawner;
        }
    }
}
