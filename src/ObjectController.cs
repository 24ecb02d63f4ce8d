/*
 * One MonoBehaviour drives every interactive tile object, and ObjectType picks its behaviour.
 * Spawn and target markers move named player, customer and destination objects to their own
 * position in Awake and then destroy themselves. Unlockable objects check the save file in Start
 * and are either kept, which lets decorations raise bonus counters, or destroyed. Player use
 * arrives through ActivateObject, and items dropped onto a station arrive through trigger events.
 * Most work ends in the StartProgressBar coroutine, which fills a slider once per second, spawns
 * the output and calls EndProcess to reset the station. Brewing parts read and write each other's
 * arrays by fixed index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The public arrays are general slots whose meaning depends on ObjectType. For example,
/// ObjectInts[0] is a marker number for spawn and target points, a save slot for chests, and a
/// flask size code for flask holders, so the inspector layout must match what each branch indexes.
/// </summary>
public class ObjectController : MonoBehaviour
{
    // General Data
    [Header("Info")]
    public OBJECTTYPE ObjectType;
    /// <summary>
    /// Slot use differs by type. A plant uses [0] for its output prefab and [1] for a particle
    /// object. Brewing parts use [4], [5] and [6] for the linked water tank, dust tank and flask
    /// holder controllers, and a flask holder also uses [7], [8] and [9].
    /// </summary>
    public GameObject[] ObjectItems;
    public string[] ObjectTexts;
    /// <summary>
    /// Read at index 0 by spawn markers (1 to 4), chests (1 to 3) and flask holders (0 or 1). Awake
    /// and Chest need at least one element here.
    /// </summary>
    public int[] ObjectInts;
    public float[] ObjectFloats;
    /// <summary>
    /// Each brewing part owns one flag: water tank [0], dust tank [1], flask holder [2]. A chest
    /// uses [0] as its full flag. A color inverter uses [0] to record whether the incoming item was
    /// a potion.
    /// </summary>
    public bool[] ObjectBools;
    /// <summary>
    /// Set by FlaskBox and Chest before they start a zero-time progress bar. It makes the
    /// slider-less branch of StartProgressBar put the spawned item into the player's hands.
    /// </summary>
    public bool PlayerGetsItem;

    // Graphical Data
    [Header("Graphics")]
    public SpriteRenderer ObjectSpriteRender;
    public Sprite[] ObjectSprites;
    /// <summary>
    /// Its value grows by 1 over each full timed run. A flask holder sets maxValue to 1 or 2 before
    /// brewing. When it is null, StartProgressBar spawns its output at once and skips EndProcess.
    /// </summary>
    public Slider ProgressSlider;
    /// <summary>
    /// InitObject converts this to ObjectColor. Outputs spawned without an input item take this
    /// colour, and so does the slider fill.
    /// </summary>
    public ColorManager.ColorType ObjectColorType;
    public Color ObjectColor;

    // Unlock Data
    [Header("Unlock")]
    public bool Unlockable;
    /// <summary>
    /// The object is kept only when the saved int at UnlockCondition is at least
    /// UnlockConditionValue. With the default of 1, a saved 0 destroys it in Start.
    /// </summary>
    public SaveFileConstants.SAVECONSTS UnlockCondition;
    public int UnlockConditionValue = 1;

    // Internal Data
    [Header("Internal")]
    public bool IsProcessing;
    /// <summary>
    /// Shortens processing time through a shop skill when set. ActivateObject clears it after every
    /// use except on mortar and furnace objects, and those two clear it themselves at the end of
    /// processing.
    /// </summary>
    public bool IsInfluencedBySkill;
    /// <summary>
    /// Read on the brewing tank that completes the set. If it is true while the holder's slider is
    /// still near zero, a large-flask brew needs one run instead of two.
    /// </summary>
    public bool IsInfluencedBySkill2;
    /// <summary>
    /// Holds the last output spawned on a plant or flask holder, so Update can tell when that item
    /// has been moved away.
    /// </summary>
    GameObject SpawnedItemOnTop;
    /// <summary>
    /// Cached in Start. UnlockObject, InitDecoration, Plant, BrewingStand and CandyMaker all read
    /// bonus counters through it.
    /// </summary>
    GamePlayManager gameplayman;

    /// <summary>
    /// Unity stores enum fields by integer value, so inserting or reordering entries here changes
    /// which type existing scene objects have.
    /// </summary>
    public enum OBJECTTYPE
    {
        Unknown,
        Well,
        Plant,
        BrewingStand_DEPRECATED,
        MortarAndPestle,
        BrewingStandWaterTank,
        BrewingStandDustTank,
        BrewingStandFlaskHolder,
        FlaskBox,
        Trash,
        Furnace,

        SpawnPointPlayer,
        SpawnPointCustomer,
        TargetPointCustomer,

        Chest,
        CandyMaker,

        ColorInverter,

        UNUSED4,

        Decoration_Tips,
        Decoration_GoldAtEnd,
        Decoration_FasterCustomers,
        Decoration_FasterPlants,
        Decoration_FasterCandy,
        Decoration_UNUSED,
        Decoration_LongerStayCustomers,
        Decoration_PotionBrewing,
        Decoration_LowerEnemySpawnGhosts,
        Decoration_LowerEnemySpawnSlimes,
        Decoration_LowerEnemySpawnThieves,
    }

    /// <summary>
    /// Only the three marker types act here. Each moves its target and then destroys itself, even
    /// when ObjectInts[0] matches no case. Every other type returns unchanged.
    /// </summary>
    private void Awake()
    {
        switch (ObjectType)
        {
            case OBJECTTYPE.SpawnPointPlayer:
                // Marker 1 moves the object named "Player", and markers 2 to 4 move "Player2" to
                // "Player4". A number with no match moves nothing.
                switch (ObjectInts[0])
                {
                    case 1:
                        if (GameObject.Find("Player") != null)
                        {
                            GameObject.Find("Player").transform.position = transform.position;
                        }
                        break;
                    case 2:
                        if (GameObject.Find("Player2") != null)
                        {
                            GameObject.Find("Player2").transform.position = transform.position;
                        }
                        break;
                    case 3:
                        if (GameObject.Find("Player3") != null)
                        {
                            GameObject.Find("Player3").transform.position = transform.position;
                        }
                        break;
                    case 4:
                        if (GameObject.Find("Player4") != null)
                        {
                            GameObject.Find("Player4").transform.position = transform.position;
                        }
                        break;
                }
                Destroy(gameObject);
                break;

            case OBJECTTYPE.SpawnPointCustomer:
                // Only marker 1 is handled. It moves "NPC0" and also stores this position as that
                // customer's StartPoint.
                switch (ObjectInts[0])
                {
                    case 1:
                        if (GameObject.Find("NPC0") != null)
                        {
                            GameObject.Find("NPC0").transform.position = transform.position;
                            GameObject.Find("NPC0").GetComponent<CustomerController>().StartPoint = transform.position;
                        }
                        break;
                }
                Destroy(gameObject);
                break;

            case OBJECTTYPE.TargetPointCustomer:
                // Names are offset by one from the marker number: 1 moves "Dest0", 2 moves "Dest1"
                // and 3 moves "Dest2".
                switch (ObjectInts[0])
                {
                    case 1:
                        if (GameObject.Find("Dest0") != null)
                        {
                            GameObject.Find("Dest0").transform.position = transform.position;
                        }
                        break;
                    case 2:
                        if (GameObject.Find("Dest1") != null)
                        {
                            GameObject.Find("Dest1").transform.position = transform.position;
                        }
                        break;
                    case 3:
                        if (GameObject.Find("Dest2") != null)
                        {
                            GameObject.Find("Dest2").transform.position = transform.position;
                        }
                        break;
                }
                Destroy(gameObject);
                break;
            default:
                return;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // This must run before UnlockObject, because InitDecoration raises counters through
        // gameplayman.
        gameplayman = FindObjectOfType<GamePlayManager>();
        // This may destroy the object. Unity defers Destroy until later in the frame, so the lines
        // below still run.
        UnlockObject();
        if (ObjectSpriteRender == null)
        {
            ObjectSpriteRender = gameObject.GetComponent<SpriteRenderer>();
        }
        InitObject();
    }

    // Update is called once per frame
    void Update()
    {
        // After a plant or flask holder spawns an item, it stays "IgnorePlayerTrigger" until that
        // item leaves the spawn spot (position plus 0.25 on z). It then becomes "Solid" again and
        // forgets the item. Unity's Vector3 != compares with a small tolerance, so tiny drift does
        // not count as a move.
        switch (ObjectType)
        {
            case OBJECTTYPE.Plant:
                if (SpawnedItemOnTop != null && gameObject.tag == "IgnorePlayerTrigger" && SpawnedItemOnTop.transform.position != transform.position + new Vector3(0, 0, 0.25f))
                {
                    gameObject.tag = "Solid";
                    SpawnedItemOnTop = null;
                }
                break;

            case OBJECTTYPE.BrewingStandFlaskHolder:
                if (SpawnedItemOnTop != null && gameObject.tag == "IgnorePlayerTrigger" && SpawnedItemOnTop.transform.position != transform.position + new Vector3(0, 0, 0.25f))
                {
                    gameObject.tag = "Solid";
                    SpawnedItemOnTop = null;
                }
                break;
        }
    }

    /// <summary>
    /// Plants also tint their sprite with the chosen colour. Other types only cache ObjectColor.
    /// </summary>
    private void InitObject()
    {
        ObjectColor = ColorManager.ColorTypeToColor(ObjectColorType);

        switch (ObjectType)
        {
            case OBJECTTYPE.Plant:
                ObjectSpriteRender.color = ObjectColor;
                break;
        }
    }

    /// <summary>
    /// Each kept decoration adds one step to a shared bonus. For example, two faster-plant
    /// decorations give PlantGrowingBonus 2, which takes 4 seconds off plant growth. Types not
    /// listed, including Decoration_UNUSED, add nothing. This is called only from UnlockObject, so
    /// only unlockable decorations that pass their condition count.
    /// </summary>
    private void InitDecoration()
    {
        switch (ObjectType)
        {
            case OBJECTTYPE.Decoration_Tips:
                gameplayman.MoneyTipsBonus++;
                break;

            case OBJECTTYPE.Decoration_GoldAtEnd:
                gameplayman.MoneyEndBonus++;
                break;

            case OBJECTTYPE.Decoration_FasterCustomers:
                // Each customer decoration lowers the factor by 0.1, so three of them lower it by
                // 0.3 in total.
                FindObjectOfType<CustomerManager>().WaitTimeFactor -= 0.1f;
                break;

            case OBJECTTYPE.Decoration_FasterPlants:
                gameplayman.PlantGrowingBonus++;
                break;

            case OBJECTTYPE.Decoration_FasterCandy:
                gameplayman.CandyMakingBonus++;
                break;

            case OBJECTTYPE.Decoration_LongerStayCustomers:
                gameplayman.LongerStayCustomersBonus++;
                break;

            case OBJECTTYPE.Decoration_PotionBrewing:
                gameplayman.FasterPotionBrewingBonus++;
                break;

            case OBJECTTYPE.Decoration_LowerEnemySpawnGhosts:
                gameplayman.LowerEnemySpawnBonusGhosts++;
                break;

            case OBJECTTYPE.Decoration_LowerEnemySpawnSlimes:
                gameplayman.LowerEnemySpawnBonusSlimes++;
                break;

            case OBJECTTYPE.Decoration_LowerEnemySpawnThieves:
                gameplayman.LowerEnemySpawnBonusThieves++;
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Objects with Unlockable false skip this entirely, which also means they never apply a
    /// decoration bonus.
    /// </summary>
    private void UnlockObject()
    {
        if (Unlockable) // Check if thing is unlockable
        {
            if (SaveFileManager.GetIntAtIndex(UnlockCondition) >= UnlockConditionValue) // Check if object is unlocked in the saved files
            {
                gameObject.SetActive(true);
                InitDecoration();
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Called when a player uses the object directly. Mortar, color inverter and candy maker only
    /// play a sound here; their processing starts when an item enters their trigger. A furnace has
    /// no case in this switch.
    /// </summary>
    public void ActivateObject(PlayerController player)
    {
        // Activates Object Function which was initialized in the Tilemap
        switch (ObjectType)
        {
            case OBJECTTYPE.Well:
                Well(player);
                AudioManager.PlaySound(AudioManager.SOUNDTYPE.Well, false, "FillBucketSound", 0.8f);
                break;

            case OBJECTTYPE.Plant:
                Plant();
                AudioManager.PlaySound(AudioManager.SOUNDTYPE.Plant);
                break;

            case OBJECTTYPE.MortarAndPestle:
                AudioManager.PlaySound(AudioManager.SOUNDTYPE.MortarAndPestle, false, "MortarSound", 1.1f);
                break;

            case OBJECTTYPE.ColorInverter:
                AudioManager.PlaySound(AudioManager.SOUNDTYPE.ColorInverterStart, false, "ColorInverterStart", 1f);
                break;

            case OBJECTTYPE.BrewingStandWaterTank:
                // The water case of BrewingStand never reads the item, so null is passed.
                BrewingStand(null);
                AudioManager.PlaySound(AudioManager.SOUNDTYPE.DustTank);
                TutorialManager.HideSoftTutorial(5);
                break;

            case OBJECTTYPE.BrewingStandDustTank:
                // The dust tank and flask holder both read the player's held item, so HoldingItem
                // must be set and carry an ItemInfo.
                BrewingStand(player.HoldingItem.GetComponent<ItemInfo>());
                AudioManager.PlaySound(AudioManager.SOUNDTYPE.LayDownItem);
                TutorialManager.HideSoftTutorial(4);
                break;

            case OBJECTTYPE.BrewingStandFlaskHolder:
                BrewingStand(player.HoldingItem.GetComponent<ItemInfo>());
                AudioManager.PlaySound(AudioManager.SOUNDTYPE.LayDownBottle);
                TutorialManager.HideSoftTutorial(6);
                break;

            case OBJECTTYPE.FlaskBox:
                FlaskBox(player);
                AudioManager.PlaySound(AudioManager.SOUNDTYPE.HoldBottle);
                TutorialManager.HideSoftTutorial(7);
                // Boxes that carry an UnlockableObject component also close a second tutorial
                // step.
                if (gameObject.GetComponent<UnlockableObject>() != null)
                {
                    TutorialManager.HideSoftTutorial(9);
                }
                break;

            case OBJECTTYPE.Trash:
                Trash(player);
                AudioManager.PlaySound(AudioManager.SOUNDTYPE.Trash);
                break;

            case OBJECTTYPE.Chest:
                Chest(player);
                AudioManager.PlaySound(AudioManager.SOUNDTYPE.Chest);
                break;

            case OBJECTTYPE.CandyMaker:
                AudioManager.PlaySound(AudioManager.SOUNDTYPE.MortarAndPestle, false, "MortarSound", 1.1f);
                break;
        }
        // This runs after the handlers above, so Plant and BrewingStand have already read the
        // flag. Mortar and furnace keep it until their own processing ends.
        if (ObjectType != OBJECTTYPE.MortarAndPestle && ObjectType != OBJECTTYPE.Furnace)
        {
            IsInfluencedBySkill = false;
        }
    }

    private void Well(PlayerController player)
    {
    }

    /// <summary>
    /// Growth time starts at 10 seconds. With the skill flag, it drops by the SHOP_SKILL_4 level,
    /// or is fixed at 5 when skills are disabled. It then drops by 2 per PlantGrowingBonus and is
    /// clamped to at least 1. For example, level 3 with bonus 2 gives 10 - 3 - 4 = 3 seconds, and
    /// bonus 6 gives -2, which is clamped to 1.
    /// </summary>
    private void Plant()
    {
        if (!IsProcessing)
        {
            int time = 10;
            if (IsInfluencedBySkill)
            {
                if (GameSettings.EnableUsingSkills)
                {
                    time = time - SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_SKILL_4);
                }
                else
                {
                    time = 5;
                }
            }
            time -= gameplayman.PlantGrowingBonus * 2;
            if (time <= 0)
            {
                time = 1;
            }
            // With no input object, the spawned herb takes the plant's own ObjectColorType and
            // ObjectColor.
            StartCoroutine(StartProgressBar(null, ObjectItems[0], time, "Solid", "Solid")); //herbspawner - 'time' for time in seconds
            ObjectItems[1].SetActive(true);
            ObjectItems[1].GetComponent<ParticleSystem>().Play();
        }
    }

    /// <summary>
    /// Hands out a flask at once through a zero-time StartProgressBar. The hand-off only happens in
    /// its slider-less branch. StartCoroutine runs up to the first yield right away, so HoldingItem
    /// already refers to the new flask on the next line.
    /// </summary>
    private void FlaskBox(PlayerController player)
    {
        StartCoroutine(ObjectPopUpAnimation());
        PlayerGetsItem = true;
        StartCoroutine(StartProgressBar(player.gameObject, ObjectItems[0], 0, "Solid", "Solid"));
        player.HoldingItem.GetComponent<BoxCollider>().enabled = false;
        // Clears all three of the player's item trigger targets and shows the trigger indicator,
        // now that the player holds a new item.
        player.PlayerItemTriggerSide.TriggerTarget = null;
        player.PlayerItemTriggerDown.TriggerTarget = null;
        player.PlayerItemTriggerUp.TriggerTarget = null;
        player.TriggerIndicator.SetActive(true);
        // A four-slot box clears flask state on the controller in ObjectItems[3]: the visuals at
        // [1] and [7], and the holder flag ObjectBools[2]. It then shows that object and hides
        // itself. Unity stops coroutines on a deactivated object, which can leave the pop-up scale
        // enlarged, so the scale is reset here.
        if (ObjectItems.Length == 4) //ObjectControl for the NewFlaskCreator
        {
            ObjectItems[3].GetComponent<ObjectController>().ObjectItems[1].SetActive(false);
            ObjectItems[3].GetComponent<ObjectController>().ObjectItems[7].SetActive(false);
            ObjectItems[3].GetComponent<ObjectController>().ObjectBools[2] = false;
            ObjectItems[3].SetActive(true);
            gameObject.SetActive(false);
            transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// ObjectBools[0] chooses between taking out and storing. ObjectInts[0] from 1 to 3 picks which
    /// save slot mirrors the chest's contents; any other value skips saving.
    /// </summary>
    private void Chest(PlayerController player)
    {
        if (ObjectBools[0]) //Chest is full
        {
            AudioManager.PlaySound(AudioManager.SOUNDTYPE.HoldItem);
            ObjectBools[0] = false;
            PlayerGetsItem = true;
            // Taking out spawns ChestController's stored prefab through the slider-less branch,
            // which colours it with this chest's ObjectColorType and hands it to the player.
            StartCoroutine(StartProgressBar(player.gameObject, gameObject.GetComponent<ChestController>().GetStoragePrefab(), 0, "Solid", "Solid"));
            StartCoroutine(ObjectPopUpAnimation());
            ObjectSpriteRender.sprite = ObjectSprites[0];

            player.HoldingItem.GetComponent<BoxCollider>().enabled = false;
            player.PlayerItemTriggerSide.TriggerTarget = null;
            player.PlayerItemTriggerDown.TriggerTarget = null;
            player.PlayerItemTriggerUp.TriggerTarget = null;
            player.TriggerIndicator.SetActive(true);

            switch (ObjectInts[0])
            {
                case 1:
                    // "0" is written to mark the slot empty in the save file.
                    SaveFileManager.SetStringAtIndex("0", SaveFileConstants.SAVECONSTS.STORAGECHEST_1);
                    break;
                case 2:
                    SaveFileManager.SetStringAtIndex("0", SaveFileConstants.SAVECONSTS.STORAGECHEST_2);
                    break;
                case 3:
                    SaveFileManager.SetStringAtIndex("0", SaveFileConstants.SAVECONSTS.STORAGECHEST_3);
                    break;
            }
        }
        else //Chest is empty
        {
            AudioManager.PlaySound(AudioManager.SOUNDTYPE.LayDownItem);
            StartCoroutine(ObjectPopUpAnimation());
            ObjectSpriteRender.sprite = ObjectSprites[1];
            ObjectBools[0] = true;

            // The prefab and its save string are read from the held item before Trash destroys it
            // below.
            gameObject.GetComponent<ChestController>().SetStoragePrefab(player.HoldingItem);

            switch (ObjectInts[0])
            {
                case 1:
                    SaveFileManager.SetStringAtIndex(gameObject.GetComponent<ChestController>().GetStringFromStorageItem(player.HoldingItem), SaveFileConstants.SAVECONSTS.STORAGECHEST_1);
                    break;
                case 2:
                    SaveFileManager.SetStringAtIndex(gameObject.GetComponent<ChestController>().GetStringFromStorageItem(player.HoldingItem), SaveFileConstants.SAVECONSTS.STORAGECHEST_2);
                    break;
                case 3:
                    SaveFileManager.SetStringAtIndex(gameObject.GetComponent<ChestController>().GetStringFromStorageItem(player.HoldingItem), SaveFileConstants.SAVECONSTS.STORAGECHEST_3);
                    break;
            }
            // Trash destroys the stored original and runs a second pop-up.
            Trash(player);
        }
    }
    private void Trash(PlayerController player)
    {
        StartCoroutine(ObjectPopUpAnimation());
        Destroy(player.HoldingItem);
    }

    /// <summary>
    /// Time starts at 10 seconds. With the skill flag, it drops by the SHOP_SKILL_2 level, or is
    /// set to 5 when skills are off. It then drops by 2 per FasterPotionBrewingBonus and is clamped
    /// to at least 1. Each part sets its own flag, then checks the flags on ObjectItems[4], [5] and
    /// [6]. Whichever part completes the set starts the brew, using the same block in all three
    /// cases.
    /// </summary>
    private void BrewingStand(ItemInfo item)
    {
        int time = 10;
        if (IsInfluencedBySkill)
        {
            if (GameSettings.EnableUsingSkills)
            {
                time = time - SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_SKILL_2);
            }
            else
            {
                time = 5;
            }
        }
        time -= gameplayman.FasterPotionBrewingBonus * 2;
        if (time <= 0)
        {
            time = 1;
        }
        switch (ObjectType)
        {
            case OBJECTTYPE.BrewingStandWaterTank:
                // A full tank ignores further use until EndProcess empties it.
                if (!ObjectBools[0])
                {
                    ObjectItems[1].SetActive(true);
                    ObjectItems[1].GetComponent<ParticleSystem>().Play();
                    ObjectItems[2].SetActive(true);
                    ObjectItems[3].SetActive(true);
                    ObjectBools[0] = true;
                    // Brewing starts only when water, dust and flask flags are all set on the
                    // linked parts and this instance is not processing.
                    if (!IsProcessing && ObjectItems[4].GetComponent<ObjectController>().ObjectBools[0] && ObjectItems[5].GetComponent<ObjectController>().ObjectBools[1] && ObjectItems[6].GetComponent<ObjectController>().ObjectBools[2])
                    {
                        // The object in the holder's ObjectItems[9] is shown while a flask waits.
                        // Brewing hides it again and re-shows its ObjectItems[3].
                        ObjectItems[6].GetComponent<ObjectController>().ObjectItems[9].GetComponent<ObjectController>().ObjectItems[3].SetActive(true);
                        ObjectItems[6].GetComponent<ObjectController>().ObjectItems[9].SetActive(false);
                        AudioManager.PlaySound(AudioManager.SOUNDTYPE.StartBrewing);
                        // Holder size code 0 brews the ObjectItems[0] potion in one run with
                        // maxValue 1. Code 1 uses ObjectItems[8] with maxValue 2: the first run
                        // reaches 1.0, which is below 0.9 × 2 = 1.8, so nothing spawns; the second
                        // run reaches 2.0 and spawns the potion.
                        switch (ObjectItems[6].GetComponent<ObjectController>().ObjectInts[0])
                        {
                            case 0:
                                ObjectItems[6].GetComponent<ObjectController>().ProgressSlider.maxValue = 1;
                                // The coroutine belongs to this tank, while its code works on the
                                // holder's slider, tag and EndProcess. Disabling this tank would
                                // stop that brew.
                                StartCoroutine(ObjectItems[6].GetComponent<ObjectController>().StartProgressBar(null, ObjectItems[6].GetComponent<ObjectController>().ObjectItems[0], time, "Solid", "Solid")); //HealingBrewer (Potion) - 'time' for time in seconds
                                break;
                            case 1:
                                if (IsInfluencedBySkill2 && ObjectItems[6].GetComponent<ObjectController>().ProgressSlider.value <= 0.1f)
                                {
                                    ObjectItems[6].GetComponent<ObjectController>().ProgressSlider.maxValue = 1;
                                }
                                else
                                {
                                    ObjectItems[6].GetComponent<ObjectController>().ProgressSlider.maxValue = 2;
                                }
                                StartCoroutine(ObjectItems[6].GetComponent<ObjectController>().StartProgressBar(null, ObjectItems[6].GetComponent<ObjectController>().ObjectItems[8], time, "Solid", "Solid")); //Hero Potion (Potion) - 'time' for time in seconds
                                break;
                        }
                        // Skill flags on all three parts are cleared once a brew starts, so each
                        // bonus applies to a single brew.
                        ObjectItems[4].GetComponent<ObjectController>().IsInfluencedBySkill = false;
                        ObjectItems[5].GetComponent<ObjectController>().IsInfluencedBySkill = false;
                        ObjectItems[6].GetComponent<ObjectController>().IsInfluencedBySkill = false;
                        ObjectItems[4].GetComponent<ObjectController>().IsInfluencedBySkill2 = false;
                        ObjectItems[5].GetComponent<ObjectController>().IsInfluencedBySkill2 = false;
                        ObjectItems[6].GetComponent<ObjectController>().IsInfluencedBySkill2 = false;
                    }
                }
                break;

            case OBJECTTYPE.BrewingStandDustTank:
                if (!ObjectBools[1])
                {
                    ObjectItems[1].SetActive(true);
                    ObjectItems[1].GetComponent<SpriteRenderer>().color = item.ItemColor;
                    // In the middle of a two-run brew (size code 1 with a non-zero slider), the
                    // new dust colour is mixed with the holder's current colour. Otherwise the
                    // holder takes the dust colour unchanged.
                    if (ObjectItems[6].GetComponent<ObjectController>().ObjectInts[0] == 1 && ObjectItems[6].GetComponent<ObjectController>().ProgressSlider.value != 0)
                    {
                        ObjectItems[6].GetComponent<ObjectController>().ObjectColorType = ColorManager.MixColorTypes(item.ItemColorType, ObjectItems[6].GetComponent<ObjectController>().ObjectColorType);
                        ObjectItems[6].GetComponent<ObjectController>().ObjectColor = ColorManager.ColorTypeToColor(ObjectItems[6].GetComponent<ObjectController>().ObjectColorType);
                    }
                    else
                    {
                        ObjectItems[6].GetComponent<ObjectController>().ObjectColorType = item.ItemColorType;
                        ObjectItems[6].GetComponent<ObjectController>().ObjectColor = item.ItemColor;
                    }
                    Destroy(item.gameObject);
                    ObjectBools[1] = true;
                    if (!IsProcessing && ObjectItems[4].GetComponent<ObjectController>().ObjectBools[0] && ObjectItems[5].GetComponent<ObjectController>().ObjectBools[1] && ObjectItems[6].GetComponent<ObjectController>().ObjectBools[2])
                    {
                        ObjectItems[6].GetComponent<ObjectController>().ObjectItems[9].GetComponent<ObjectController>().ObjectItems[3].SetActive(true);
                        ObjectItems[6].GetComponent<ObjectController>().ObjectItems[9].SetActive(false);
                        AudioManager.PlaySound(AudioManager.SOUNDTYPE.StartBrewing);
                        switch (ObjectItems[6].GetComponent<ObjectController>().ObjectInts[0])
                        {
                            case 0: //HealingBrewer (Potion) - 'time' for time in seconds
                                ObjectItems[6].GetComponent<ObjectController>().ProgressSlider.maxValue = 1;
                                StartCoroutine(ObjectItems[6].GetComponent<ObjectController>().StartProgressBar(null, ObjectItems[6].GetComponent<ObjectController>().ObjectItems[0], time, "Solid", "Solid"));
                                break;
                            case 1: //Hero Potion (Potion) - 'time' for time in seconds
                                if (IsInfluencedBySkill2 && ObjectItems[6].GetComponent<ObjectController>().ProgressSlider.value <= 0.1f)
                                {
                                    ObjectItems[6].GetComponent<ObjectController>().ProgressSlider.maxValue = 1;
                                }
                                else
                                {
                                    ObjectItems[6].GetComponent<ObjectController>().ProgressSlider.maxValue = 2;
                                }
                                StartCoroutine(ObjectItems[6].GetComponent<ObjectController>().StartProgressBar(null, ObjectItems[6].GetComponent<ObjectController>().ObjectItems[8], time, "Solid", "Solid"));
                                break;
                        }
                        ObjectItems[4].GetComponent<ObjectController>().IsInfluencedBySkill = false;
                        ObjectItems[5].GetComponent<ObjectController>().IsInfluencedBySkill = false;
                        ObjectItems[6].GetComponent<ObjectController>().IsInfluencedBySkill = false;
                        ObjectItems[4].GetComponent<ObjectController>().IsInfluencedBySkill2 = false;
                        ObjectItems[5].GetComponent<ObjectController>().IsInfluencedBySkill2 = false;
                        ObjectItems[6].GetComponent<ObjectController>().IsInfluencedBySkill2 = false;
                    }
                }
                break;

            case OBJECTTYPE.BrewingStandFlaskHolder:
                if (!ObjectBools[2])
                {
                    // Default and Small flasks map to code 0, the [1] visual and ObjectItems[9]'s
                    // [1] output. Medium and Large map to code 1, the [7] visual and the [2]
                    // output.
                    switch (item.ItemSize)
                    {
                        case ItemInfo.ITEMSIZE.Default:
                            ObjectItems[1].SetActive(true);
                            ObjectInts[0] = 0;
                            ObjectItems[9].GetComponent<ObjectController>().ObjectItems[0] = ObjectItems[9].GetComponent<ObjectController>().ObjectItems[1];
                            break;
                        case ItemInfo.ITEMSIZE.Small:
                            ObjectItems[1].SetActive(true);
                            ObjectItems[9].GetComponent<ObjectController>().ObjectItems[0] = ObjectItems[9].GetComponent<ObjectController>().ObjectItems[1];
                            ObjectInts[0] = 0;
                            break;
                        case ItemInfo.ITEMSIZE.Medium:
                            ObjectItems[7].SetActive(true);
                            ObjectItems[9].GetComponent<ObjectController>().ObjectItems[0] = ObjectItems[9].GetComponent<ObjectController>().ObjectItems[2];
                            ObjectInts[0] = 1;
                            break;
                        case ItemInfo.ITEMSIZE.Large:
                            ObjectItems[7].SetActive(true);
                            ObjectItems[9].GetComponent<ObjectController>().ObjectItems[0] = ObjectItems[9].GetComponent<ObjectController>().ObjectItems[2];
                            ObjectInts[0] = 1;
                            break;
                    }
                    Destroy(item.gameObject);
                    ObjectBools[2] = true;
                    ObjectItems[9].SetActive(true);
                    // The holder hides itself, leaving the ObjectItems[9] object shown in its
                    // place.
                    gameObject.SetActive(false);
                    if (!IsProcessing && ObjectItems[4].GetComponent<ObjectController>().ObjectBools[0] && ObjectItems[5].GetComponent<ObjectController>().ObjectBools[1] && ObjectItems[6].GetComponent<ObjectController>().ObjectBools[2])
                    {
                        ObjectItems[6].GetComponent<ObjectController>().ObjectItems[9].GetComponent<ObjectController>().ObjectItems[3].SetActive(true);
                        ObjectItems[6].GetComponent<ObjectController>().ObjectItems[9].SetActive(false);
                        AudioManager.PlaySound(AudioManager.SOUNDTYPE.StartBrewing);
                        switch (ObjectItems[6].GetComponent<ObjectController>().ObjectInts[0])
                        {
                            case 0: //HealingBrewer (Potion) - 'time' for time in seconds
                                ObjectItems[6].GetComponent<ObjectController>().ProgressSlider.maxValue = 1;
                                StartCoroutine(ObjectItems[6].GetComponent<ObjectController>().StartProgressBar(null, ObjectItems[6].GetComponent<ObjectController>().ObjectItems[0], time, "Solid", "Solid"));
                                break;
                            case 1: //Hero Potion (Potion) - 'time' for time in seconds
                                if (IsInfluencedBySkill2 && ObjectItems[6].GetComponent<ObjectController>().ProgressSlider.value <= 0.1f)
                                {
                                    ObjectItems[6].GetComponent<ObjectController>().ProgressSlider.maxValue = 1;
                                }
                                else
                                {
                                    ObjectItems[6].GetComponent<ObjectController>().ProgressSlider.maxValue = 2;
                                }
                                StartCoroutine(ObjectItems[6].GetComponent<ObjectController>().StartProgressBar(null, ObjectItems[6].GetComponent<ObjectController>().ObjectItems[8], time, "Solid", "Solid"));
                                break;
                        }
                        ObjectItems[4].GetComponent<ObjectController>().IsInfluencedBySkill = false;
                        ObjectItems[5].GetComponent<ObjectController>().IsInfluencedBySkill = false;
                        ObjectItems[6].GetComponent<ObjectController>().IsInfluencedBySkill = false;
                        ObjectItems[4].GetComponent<ObjectController>().IsInfluencedBySkill2 = false;
                        ObjectItems[5].GetComponent<ObjectController>().IsInfluencedBySkill2 = false;
                        ObjectItems[6].GetComponent<ObjectController>().IsInfluencedBySkill2 = false;
                    }
                }
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Grinding takes 10 seconds. It drops by the SHOP_SKILL_3 level when the item is flagged, or
    /// is set to 5 if skills are off, and no decoration bonus applies. The herb is hidden and
    /// passed as input, so the output copies its colour and the herb is destroyed when the run
    /// completes.
    /// </summary>
    private void MortarAndPestle(ItemInfo item)
    {
        if (!IsProcessing)
        {
            AudioManager.PlaySound(AudioManager.SOUNDTYPE.MortarAndPestle);
            int time = 10;
            if (item.reduceMortarTime)
            {
                if (GameSettings.EnableUsingSkills)
                {
                    time = time - SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_SKILL_3);
                }
                else
                {
                    time = 5;
                }
            }
            StartCoroutine(StartProgressBar(item.gameObject, ObjectItems[0], time, "Solid", "Untagged")); //Herb to Dust Grinder (DustCreator) - 'time' for time in seconds
            item.gameObject.SetActive(false);
            ObjectItems[1].SetActive(true);
            ObjectItems[1].GetComponent<ParticleSystem>().startColor = item.ItemColor;
            ObjectItems[1].GetComponent<ParticleSystem>().Play();
            TutorialManager.HideSoftTutorial(3);
        }
    }
    /// <summary>
    /// ObjectBools[0] is set by LateTriggerEnter. A potion turns white and becomes ObjectItems[0]
    /// if Small, otherwise ObjectItems[6]. A herb turns black and becomes ObjectItems[5]. Both take
    /// 20 seconds, except flagged herbs lose 2 per SHOP_SKILL_5 level; level 3 gives 14 seconds.
    /// The colour is changed before StartProgressBar, so the slider fill and the output use the new
    /// colour.
    /// </summary>
    private void ColorInverter(ItemInfo item)
    {
        if (!IsProcessing)
        {
            AudioManager.PlaySound(AudioManager.SOUNDTYPE.ColorInverterStart);
            AudioManager.PlaySound(AudioManager.SOUNDTYPE.Furnace);
            int time = 20;
            if (ObjectBools[0])
            {
                item.ItemColorType = ColorManager.ColorType.White;
                item.ItemColor = ColorManager.ColorTypeToColor(ColorManager.ColorType.White);
                if (item.ItemSize == ItemInfo.ITEMSIZE.Small)
                {
                    StartCoroutine(StartProgressBar(item.gameObject, ObjectItems[0], time, "Solid", "Untagged")); //Pure Dust Creator (DustCreator) - 'time' for time in seconds
                }
                else
                {
                    StartCoroutine(StartProgressBar(item.gameObject, ObjectItems[6], time, "Solid", "Untagged")); //Pure Dust Creator (DustCreator) - 'time' for time in seconds
                }
                TutorialManager.HideSoftTutorial(11);
                ObjectItems[1].SetActive(true);
                ObjectItems[1].GetComponent<ParticleSystem>().Play();
            }
            else
            {
                if (item.reduceFurnaceTime)
                {
                    if (GameSettings.EnableUsingSkills)
                    {
                        time = time - 2 * SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_SKILL_5);
                    }
                    else
                    {
                        time = 20;
                    }
                }
                item.ItemColorType = ColorManager.ColorType.Black;
                item.ItemColor = ColorManager.ColorTypeToColor(ColorManager.ColorType.Black);
                StartCoroutine(StartProgressBar(item.gameObject, ObjectItems[5], time, "Solid", "Untagged")); //Pure Dust Creator (DustCreator) - 'time' for time in seconds
                ObjectItems[7].SetActive(true);
                ObjectItems[7].GetComponent<ParticleSystem>().Play();
            }
            // The item is hidden rather than destroyed here. StartProgressBar destroys it once the
            // output spawns.
            item.gameObject.SetActive(false);
            ObjectItems[2].SetActive(true);
            ObjectItems[3].SetActive(true);
            ObjectItems[4].SetActive(false);
        }
    }

    /// <summary>
    /// Red, yellow and blue herbs pick ObjectItems[2], [3] and [4]. For any other colour, no
    /// progress bar starts, but the item is still hidden and the effects below still run.
    /// </summary>
    private void CandyMaker(ItemInfo item)
    {
        if (!IsProcessing)
        {
            AudioManager.PlaySound(AudioManager.SOUNDTYPE.MortarAndPestle);
            AudioManager.PlaySound(AudioManager.SOUNDTYPE.CandyMaker);
            int time = 10;
            // Each candy decoration takes 3 seconds off. The time is kept at least 1.
            time -= gameplayman.CandyMakingBonus * 3;
            if (time <= 0)
            {
                time = 1;
            }
            switch (item.ItemColorType)
            {
                case ColorManager.ColorType.Red:
                    StartCoroutine(StartProgressBar(item.gameObject, ObjectItems[2], time, "Solid", "Untagged")); //Ruby Candies (CandyRed) - 'time' for time in seconds
                    break;
                case ColorManager.ColorType.Yellow:
                    StartCoroutine(StartProgressBar(item.gameObject, ObjectItems[3], time, "Solid", "Untagged")); //Citrine Candies (CandyYellow) - 'time' for time in seconds
                    break;
                case ColorManager.ColorType.Blue:
                    StartCoroutine(StartProgressBar(item.gameObject, ObjectItems[4], time, "Solid", "Untagged")); //Sapphire Candies (CandyBlue) - 'time' for time in seconds
                    break;
            }
            item.gameObject.SetActive(false);
            ObjectItems[1].SetActive(true);
            ObjectItems[1].GetComponent<ParticleSystem>().startColor = item.ItemColor;
            ObjectItems[1].GetComponent<ParticleSystem>().Play();
            TutorialManager.HideSoftTutorial(10);
        }
    }

    /// <summary>
    /// Burning takes 20 seconds, minus 2 per SHOP_SKILL_5 level for flagged herbs; level 4 gives 12
    /// seconds. The furnace clears its own skill flag here, because ActivateObject leaves it set
    /// for furnaces. The herb is turned black first, so the output copies black.
    /// </summary>
    private void Furnace(ItemInfo item)
    {
        if (!IsProcessing)
        {
            AudioManager.PlaySound(AudioManager.SOUNDTYPE.Furnace);
            int time = 20;
            if (item.reduceFurnaceTime)
            {
                if (GameSettings.EnableUsingSkills)
                {
                    time = time - 2 * SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_SKILL_5);
                }
                else
                {
                    time = 20;
                }
                IsInfluencedBySkill = false;
            }
            item.ItemColorType = ColorManager.ColorType.Black;
            item.ItemColor = ColorManager.ColorTypeToColor(ColorManager.ColorType.Black);
            StartCoroutine(StartProgressBar(item.gameObject, ObjectItems[0], time, "Solid", "Untagged")); //HerbToDust Creator (DustCreator) - 'time' for time in seconds
            item.gameObject.SetActive(false);
            ObjectItems[1].SetActive(true);
            ObjectItems[2].SetActive(true);
            ObjectItems[3].SetActive(true);
            ObjectItems[4].SetActive(false);
            ObjectItems[1].GetComponent<ParticleSystem>().startColor = item.ItemColor;
            ObjectItems[1].GetComponent<ParticleSystem>().Play();
            TutorialManager.HideSoftTutorial(8);
        }
    }

    /// <summary>
    /// Called only after a timed run in StartProgressBar. Its tag changes override the
    /// tagafterprocess value set just before.
    /// </summary>
    private void EndProcess()
    {
        switch (ObjectType)
        {
            case OBJECTTYPE.Plant:
                // This lets the player reach the spawned herb. Update or OnTriggerExit restore
                // "Solid".
                gameObject.tag = "IgnorePlayerTrigger";
                break;

            case OBJECTTYPE.BrewingStandFlaskHolder:
                ObjectController waterTank = ObjectItems[4].GetComponent<ObjectController>();
                // Both tanks are emptied after every run, including the first run of a two-run
                // brew, so each run needs fresh water and dust.
                waterTank.ObjectBools[0] = false;
                waterTank.ObjectItems[1].GetComponent<ParticleSystem>().Stop();
                waterTank.ObjectItems[1].SetActive(false);
                waterTank.ObjectItems[2].SetActive(false);
                waterTank.ObjectItems[3].SetActive(false);

                ObjectController DustTank = ObjectItems[5].GetComponent<ObjectController>();
                DustTank.ObjectBools[1] = false;
                DustTank.ObjectItems[1].SetActive(false);


                ObjectController brewer = ObjectItems[6].GetComponent<ObjectController>();
                // StartProgressBar resets the slider to 0 only when a potion spawned. A half-done
                // large brew, left at 1, therefore keeps its flask and size code.
                if (ProgressSlider.value == 0)
                {
                    brewer.ObjectBools[2] = false;
                    brewer.ObjectItems[1].SetActive(false);
                    brewer.ObjectItems[7].SetActive(false);
                    brewer.ObjectInts[0] = 0;
                }

                gameObject.tag = "IgnorePlayerTrigger";
                if (gameObject.GetComponent<TutorialCaller>() != null)
                {
                    gameObject.GetComponent<TutorialCaller>().enabled = true;
                }
                break;

            case OBJECTTYPE.Furnace:
                ObjectItems[1].SetActive(false);
                ObjectItems[2].SetActive(false);
                ObjectItems[3].SetActive(false);
                ObjectItems[4].SetActive(true);
                IsInfluencedBySkill = false;
                break;

            case OBJECTTYPE.MortarAndPestle:
                IsInfluencedBySkill = false;
                ObjectItems[1].SetActive(false);
                // Stops the looping grinding sound started with the mortar's activation.
                AudioManager.StopSound("MortarAndPestle_Loop");
                if (gameObject.GetComponent<TutorialCaller>() != null)
                {
                    gameObject.GetComponent<TutorialCaller>().enabled = true;
                }
                break;

            case OBJECTTYPE.ColorInverter:
                ObjectItems[1].SetActive(false);
                ObjectItems[7].SetActive(false);
                ObjectItems[2].SetActive(false);
                ObjectItems[3].SetActive(false);
                ObjectItems[4].SetActive(true);
                IsInfluencedBySkill = false;
                break;

            case OBJECTTYPE.CandyMaker:
                IsInfluencedBySkill = false;
                ObjectItems[1].SetActive(false);
                // The candy maker stops the same looping sound as the mortar.
                AudioManager.StopSound("MortarAndPestle_Loop");
                break;
        }
    }

    /// <summary>
    /// Items entering the trigger are handled through a coroutine that waits until the end of the
    /// frame first.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        StartCoroutine(LateTriggerEnter(other));
    }

    private IEnumerator LateTriggerEnter(Collider other)
    {
        yield return new WaitForEndOfFrame();
        if (other.gameObject.GetComponent<ItemInfo>() != null)
        {
            ItemInfo item = other.gameObject.GetComponent<ItemInfo>();
            // Herbs may go to the mortar, furnace, non-white inverter or candy maker. Dust is only
            // used by the BrewingStand_DEPRECATED type. Non-white potions go to the inverter.
            // Handlers check IsProcessing themselves.
            switch (item.ItemType)
            {
                case ItemInfo.ITEMTYPE.Herb:
                    if (ObjectType == OBJECTTYPE.MortarAndPestle)
                    {
                        MortarAndPestle(item);
                    }

                    if (ObjectType == OBJECTTYPE.Furnace)
                    {
                        Furnace(item);
                    }

                    // White herbs are ignored. The false flag makes ColorInverter take its black
                    // path.
                    if (ObjectType == OBJECTTYPE.ColorInverter && item.ItemColor != Color.white)
                    {
                        ObjectBools[0] = false;
                        ColorInverter(item);
                    }

                    if (ObjectType == OBJECTTYPE.CandyMaker)
                    {
                        CandyMaker(item);
                    }
                    break;

                case ItemInfo.ITEMTYPE.Dust:
                    if (ObjectType == OBJECTTYPE.BrewingStand_DEPRECATED)
                    {
                        BrewingStand(item);
                    }

                    break;

                case ItemInfo.ITEMTYPE.Potion:
                    if (ObjectType == OBJECTTYPE.ColorInverter && item.ItemColor != Color.white)
                    {
                        ObjectBools[0] = true;
                        ColorInverter(item);
                    }
                    break;
            }
        }
        yield return null;
    }

    /// <summary>
    /// A plant becomes "Solid" again once a herb leaves its trigger. This happens alongside the
    /// position check in Update.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        switch (ObjectType)
        {
            case OBJECTTYPE.Plant:
                if (other.GetComponent<ItemInfo>() != null && other.GetComponent<ItemInfo>().ItemType == ItemInfo.ITEMTYPE.Herb)
                {
                    gameObject.tag = "Solid";
                }
                break;
        }
    }

    /// <summary>
    /// With a slider, each of the time seconds adds 1/time to it. For example, time 4 adds 0.25 per
    /// second and reaches 1.0 after 4 seconds. The output spawns only when the value reaches 90% of
    /// maxValue, which allows for float rounding. Without a slider, the output spawns at once and
    /// may be handed to the player.
    /// </summary>
    public IEnumerator StartProgressBar(GameObject inputobject, GameObject outputobject, int time, string tagwhileprocess, string tagafterprocess)
    {
        StartCoroutine(ObjectPopUpAnimation());
        IsProcessing = true;
        if (ProgressSlider != null)
        {
            ProgressSlider.gameObject.SetActive(true);
            // The fill colour comes from the input item. For a flask holder it comes from the
            // linked holder's colour, and otherwise from this object's own colour.
            if (inputobject != null && ObjectType != OBJECTTYPE.BrewingStandFlaskHolder)
            {
                ProgressSlider.fillRect.GetComponent<Image>().color = ColorManager.ColorTypeToColor(inputobject.GetComponent<ItemInfo>().ItemColorType);
            }
            else if (ObjectType == OBJECTTYPE.BrewingStandFlaskHolder)
            {
                ProgressSlider.fillRect.GetComponent<Image>().color = ColorManager.ColorTypeToColor(ObjectItems[6].GetComponent<ObjectController>().ObjectColorType);
            }
            else
            {
                ProgressSlider.fillRect.GetComponent<Image>().color = ColorManager.ColorTypeToColor(ObjectColorType);
            }
            this.gameObject.tag = tagwhileprocess;
            int Steps = time;
            // A time of 0 or less skips the loop, so the value stays unchanged and usually falls
            // short of the threshold.
            for (int i = 0; i < Steps; i++)
            {
                ProgressSlider.value += 1.0f / Steps;
                yield return new WaitForSeconds(1.0f);
            }
            if (ProgressSlider.value >= ProgressSlider.maxValue * 0.9f)
            {
                ProgressSlider.gameObject.SetActive(false);
                if (inputobject != null)
                {
                    // With an input, the output keeps the input's rotation and colour, and the
                    // input is destroyed.
                    GameObject newItem = Instantiate(outputobject, transform.position + new Vector3(0, 0, 0.25f), inputobject.transform.rotation);
                    newItem.GetComponent<ItemInfo>().ItemColorType = inputobject.GetComponent<ItemInfo>().ItemColorType;
                    newItem.GetComponent<ItemInfo>().ItemColor = inputobject.GetComponent<ItemInfo>().ItemColor;
                    Destroy(inputobject);
                }
                else
                {
                    // Without an input, the output lies flat (90 degrees on x) in this object's
                    // colour. Plants and holders remember it so Update can watch it.
                    GameObject newItem = Instantiate(outputobject, transform.position + new Vector3(0, 0, 0.25f), Quaternion.Euler(new Vector3(90, 0, 0))); //Spawns Object on Top of itself
                    newItem.GetComponent<ItemInfo>().ItemColorType = ObjectColorType;
                    newItem.GetComponent<ItemInfo>().ItemColor = ObjectColor;
                    if (ObjectType == OBJECTTYPE.Plant || ObjectType == OBJECTTYPE.BrewingStandFlaskHolder)
                    {
                        SpawnedItemOnTop = newItem;
                    }
                }
                // Resetting to 0 marks the run as finished. EndProcess checks for this to decide
                // whether to clear the flask.
                ProgressSlider.value = 0;
            }
            switch (ObjectType)
            {
                case OBJECTTYPE.Plant:
                    AudioManager.PlaySound(AudioManager.SOUNDTYPE.SpawnItem);
                    break;
                case OBJECTTYPE.MortarAndPestle:
                    AudioManager.PlaySound(AudioManager.SOUNDTYPE.SpawnItem);
                    break;
                case OBJECTTYPE.CandyMaker:
                    AudioManager.PlaySound(AudioManager.SOUNDTYPE.SpawnItem);
                    break;
                case OBJECTTYPE.Furnace:
                    AudioManager.PlaySound(AudioManager.SOUNDTYPE.SpawnItem);
                    break;
                case OBJECTTYPE.ColorInverter:
                    AudioManager.PlaySound(AudioManager.SOUNDTYPE.SpawnItem);
                    break;
            }
            ObjectOutputSound();
            this.gameObject.tag = tagafterprocess;
            EndProcess();
        }
        else
        {
            // Slider-less objects such as chests and flask boxes take this branch. It never
            // changes the tag and never calls EndProcess.
            GameObject SpawnedItem;
            SpawnedItem = Instantiate(outputobject, transform.position + new Vector3(0, 0, 0.25f), Quaternion.Euler(new Vector3(90, 0, 0)));

            if (ObjectType == OBJECTTYPE.Chest)
            {
                SpawnedItem.GetComponent<ItemInfo>().ItemColorType = ObjectColorType;
                SpawnedItem.GetComponent<ItemInfo>().ItemColor = ObjectColor;
            }

            if (PlayerGetsItem)
            {
                // Before the wait, control returns to the caller, which already sees the new item.
                // The second assignment makes sure the player still holds it after the wait.
                inputobject.GetComponent<PlayerController>().HoldingItem = SpawnedItem;
                yield return new WaitForSeconds(0.01f);
                inputobject.GetComponent<PlayerController>().HoldingItem = SpawnedItem;
                SpawnedItem.GetComponent<BoxCollider>().enabled = false;
            }
            if (SpawnedItem.GetComponent<UnlockableObject>() != null)
            {
                SpawnedItem.GetComponent<UnlockableObject>().UnlockMonth = 0;
            }
        }
        // Reached in both branches, so the station accepts input again, including after a
        // large-flask run that spawned nothing.
        IsProcessing = false;
        yield return null;
    }

    /// <summary>
    /// Grows the scale by 0.02 per axis ten times, about 0.2 in total, then shrinks it back. Waits
    /// of 0.01 seconds last at least one frame each. The final snap to 1 undoes drift from
    /// overlapping pop-ups, but it assumes a base scale of 1.
    /// </summary>
    private IEnumerator ObjectPopUpAnimation()
    {
        for (int i = 0; i < 10; i++)
        {
            gameObject.transform.localScale += new Vector3(0.02f, 0.02f, 0.02f);
            yield return new WaitForSeconds(0.01f);
        }
        for (int i = 0; i < 10; i++)
        {
            gameObject.transform.localScale -= new Vector3(0.02f, 0.02f, 0.02f);
            yield return new WaitForSeconds(0.01f);
        }
        gameObject.transform.localScale = new Vector3(1, 1, 1);
        yield return null;
    }

    /// <summary>
    /// Only flask holders play an extra sound when output is produced.
    /// </summary>
    private void ObjectOutputSound()
    {
        switch (ObjectType)
        {
            case OBJECTTYPE.BrewingStandFlaskHolder:
                AudioManager.PlaySound(AudioManager.SOUNDTYPE.Bottle);
                break;
        }
    }

}
