/*
 * Drives one shop customer through a per-frame state machine: after a delayed enable it spawns,
 * walks to a counter point, shows a colour wish with a countdown, reacts to potions or candies
 * touching its trigger, pays or fails, walks back and switches itself off. Update runs DoBehavior
 * every frame, and most states advance by incrementing ActualBehaviorState, so the enum order is
 * the flow. The Wait state ends either in OnTriggerEnter on a correct potion or in the
 * StartWaitTime coroutine on timeout, and both feed LeaveWithoutItem and CompareColorResult into
 * Pay. CreateNewWish keeps a one-ahead queue: the previewed next colour becomes the current wish,
 * and a new preview is rolled onto the crystal sphere.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CustomerController : MonoBehaviour
{

    /// <summary>
    /// The member order is the behaviour sequence: DoBehavior, OnTriggerEnter and StartWaitTime
    /// advance with ActualBehaviorState++, so inserting or reordering members changes which state
    /// follows which.
    /// </summary>
    public enum BEHAVIORSTATES
    {
        None,
        Spawn,
        GoToDestination,
        Wait,
        Pay,
        Leave,
        Despawn
    };

    [Header("Objects")]

    public GameObject Character;

    public SpriteRenderer CharacterSpriteRenderer;

    public Sprite[] CharacterSprites;

    public GameObject TimerObject;

    [Header("Item control")]

    public ColorManager.ColorType ItemWishColorType;
    /// <summary>
    /// Preview of the wish that the next CreateNewWish adopts; it colours the crystal sphere
    /// decorations.
    /// </summary>
    public ColorManager.ColorType NextItemWishColorType;
    public Color ItemWishColor;

    public SpriteRenderer[] ItemWishSpriteRenderer;

    public GameObject HoldingItem;

    private Coroutine ActualAnimation;

    public GameObject WishBuble;

    public Transform HoldingItemSlot;

    public bool WishHugeFlask;
    public GameObject[] WishFlasks;

    /// <summary>
    /// 1 for an exact colour match and 0 otherwise, as last set by CompareColors; Pay reads it to
    /// choose the mood sprite.
    /// </summary>
    private float CompareColorResult;

    /// <summary>
    /// Stage gates set in Init: dark potions from stage 4, huge flasks from stage 6, white potions
    /// from stage 8.
    /// </summary>
    private bool HugeFlasksAllowed = false;
    private bool DarkPotionsAllowed = false;
    private bool WhitePotionsAllowed = false;

    [Header("Colors")]

    public ColorManager.ColorType[] PossibleColorTypeWishes;

    public Color[] PossibleColorWishes;

    [Header("Values")]

    public float MovementSpeed = 1f;

    [Header("Behavior")]

    public Vector3 StartPoint;
    public Transform[] DestinationPoints;

    /// <summary>
    /// Index into DestinationPoints of the point walked to in GoToDestination; the default of 1
    /// needs at least two points.
    /// </summary>
    public int TargetDestinationIndex = 1;

    public BEHAVIORSTATES ActualBehaviorState;

    [Header("Graphics")]

    public SpriteAnimator spriteanimator;
    public Sprite[] AnimationSprites;
    /// <summary>
    /// Skins come in sprite pairs, so skin n uses AnimationSprites[2n] and [2n+1]; 11 skins need at
    /// least 22 sprites.
    /// </summary>
    int SkinCount = 11;

    public SpriteRenderer MoodSpriteRenderer;

    public Sprite[] MoodSprites;

    public GameObject Shadow;

    public Image TimerImage;

    public MoneyPopup moneyPopup;

    /// <summary>
    /// Set to false by the first CreateNewWish; while it is true, the first wait is longer and the
    /// first huge-flask roll is fixed.
    /// </summary>
    bool firstCustomer = true;
    /// <summary>
    /// Seconds that LateInit waits before the first Init only; it is set to zero afterwards so that
    /// re-enables skip the delay.
    /// </summary>
    float FirstSpawnTime = 10;

    /// <summary>
    /// Set on timeout in StartWaitTime; Pay then plays the fail sound, shows the lowest mood and
    /// skips the customer count.
    /// </summary>
    private bool LeaveWithoutItem;

    private void Start()
    {
        // The spawn position is also the target of the Leave walk.
        StartPoint = Character.transform.position;
        // Must be found before ChangeCrystalSphereColor below, which reads its decoration sprites.
        gameplayman = FindObjectOfType<GamePlayManager>();

        // Seeds the first preview: one of the first three wish colours, one of indices 3 to 5 at
        // stage 2, black at stage 4 and white at stage 8, with the later checks overriding the
        // first roll.
        if(firstCustomer)
        {
            NextItemWishColorType = PossibleColorTypeWishes[Random.Range(0, 3)];
            if(StoryManager.CurrentStage == 2)
            {
                NextItemWishColorType = PossibleColorTypeWishes[Random.Range(3, 6)];
            }
            if (StoryManager.CurrentStage == 4)
            {
                NextItemWishColorType = ColorManager.ColorType.Black;
            }
            if (StoryManager.CurrentStage == 8)
            {
                NextItemWishColorType = ColorManager.ColorType.White;
            }

            ChangeCrystalSphereColor();
        }

    }

    private void OnEnable()
    {
        // Runs on every enable, including re-enables scheduled by CustomerManager, so each visit
        // gets a fresh Init.
        StartCoroutine(LateInit());
    }

    private void Update()
    {
        DoBehavior(ActualBehaviorState);

        // Reapplies the current wish colour to every bubble renderer each frame.
        foreach (SpriteRenderer SR in ItemWishSpriteRenderer)
        {
            SR.color = ColorManager.ColorTypeToColor(ItemWishColorType);
        }
    }

    void Init()
    {
        // Range(0, SkinCount) gives 0 to 10, which is doubled to the even start index of a sprite
        // pair.
        ChangeRandomSkin(UnityEngine.Random.Range(0, SkinCount) * 2);

        WishBuble.SetActive(false);
        // Falls back to this GameObject so that the movement code always has a transform to move.
        if(Character == null)
        {
            Character = this.gameObject;
        }

        // Drops a potion still parented to the holding slot from the previous visit.
        if(HoldingItem != null)
        {
            Destroy(HoldingItem);
        }

        ActualBehaviorState = BEHAVIORSTATES.Spawn;

        if(StoryManager.CurrentStage >= 4)
        {
            DarkPotionsAllowed = true;
        }
        if(StoryManager.CurrentStage >= 6)
        {
            HugeFlasksAllowed = true;
        }
        if (StoryManager.CurrentStage >= 8)
        {
            WhitePotionsAllowed = true;
        }

        // Stage 1 replaces the inspector list with the three primaries, so wishes and tier-one
        // tips use only red, yellow and blue.
        if(StoryManager.CurrentStage == 1)
        {
            PossibleColorTypeWishes = new ColorManager.ColorType[] { ColorManager.ColorType.Red, ColorManager.ColorType.Yellow, ColorManager.ColorType.Blue};
        }
    }

    /// <summary>
    /// Key bindings: N rolls a new wish, M steps to the next state, and V plays a random coin sound
    /// and a random happy sound, as Pay does.
    /// </summary>
    void Test()
    {
        if(Input.GetKeyDown(KeyCode.N))
        {
            CreateNewWish();
        }

        if(Input.GetKeyDown(KeyCode.M))
        {
            ActualBehaviorState = (BEHAVIORSTATES)((int)ActualBehaviorState + 1);
        }

        if(Input.GetKeyDown(KeyCode.V))
        {
            switch (Random.Range(0, 3))
            {
                case 0:

                    AudioManager.PlaySound(AudioManager.SOUNDTYPE.Coin1, false, "", 1);

                    break;
                case 1:

                    AudioManager.PlaySound(AudioManager.SOUNDTYPE.Coin2, false, "", 1);

                    break;
                case 2:

                    AudioManager.PlaySound(AudioManager.SOUNDTYPE.Coin3, false, "", 1);

                    break;
            }
            switch (Random.Range(0, 2))
            {
                case 0:

                    AudioManager.PlaySound(AudioManager.SOUNDTYPE.CustomerHappy1, false, "", 1);

                    break;
                case 1:

                    AudioManager.PlaySound(AudioManager.SOUNDTYPE.CustomerHappy2, false, "", 1);

                    break;
            }
        }
    }

    void DoBehavior(BEHAVIORSTATES state)
    {
        switch (state)
        {
            case BEHAVIORSTATES.None:
                break;
            case BEHAVIORSTATES.Spawn:

                // Spawn is a one-frame setup state: it resets the per-visit flag and clears the
                // tip multiplier and bubble tint left by a yellow candy, then advances to
                // GoToDestination.
                LeaveWithoutItem = false;

                transform.localScale = Vector3.one;

                AudioManager.PlaySound(AudioManager.SOUNDTYPE.BellRing, false, "", 1);

                Shadow.SetActive(true);

                WishBuble.GetComponent<SpriteRenderer>().color = Color.white;
                CandyMoneyModificator = 1;

                ActualBehaviorState++;

                break;
            case BEHAVIORSTATES.GoToDestination:

                // Exact equality is reached because Vector3.MoveTowards returns the target itself
                // once it is within one step; for example, at speed 1 and 0.02 s frames, the last
                // frame covers at most 0.02 units and lands on the point.
                if (Character.transform.position == DestinationPoints[TargetDestinationIndex].position)
                {
                    // The timer starts before CreateNewWish because the coroutine runs up to its
                    // first yield right here, so for the first customer it still reads
                    // firstCustomer as true and picks the 90 second wait.
                    StartCoroutine(StartWaitTime());
                    ActualBehaviorState++;
                    CreateNewWish();
                }
                else
                {
                    Character.transform.position = Vector3.MoveTowards(Character.transform.position, DestinationPoints[TargetDestinationIndex].position, Time.deltaTime * MovementSpeed);
                }


                break;
            // Nothing happens per frame; the state ends from OnTriggerEnter or from the
            // StartWaitTime timeout.
            case BEHAVIORSTATES.Wait:


                break;

            // Runs for a single frame: it plays sounds, sets the mood sprite, then advances to
            // Leave.
            case BEHAVIORSTATES.Pay:

                if (LeaveWithoutItem == false)
                {

                    switch (Random.Range(0, 3))
                    {
                        case 0:

                            AudioManager.PlaySound(AudioManager.SOUNDTYPE.Coin1, false, "", 1);

                            break;
                        case 1:

                            AudioManager.PlaySound(AudioManager.SOUNDTYPE.Coin2, false, "", 1);

                            break;
                        case 2:

                            AudioManager.PlaySound(AudioManager.SOUNDTYPE.Coin3, false, "", 1);

                            break;
                    }
                    switch (Random.Range(0, 2))
                    {
                        case 0:

                            AudioManager.PlaySound(AudioManager.SOUNDTYPE.CustomerHappy1, false, "", 1);

                            break;
                        case 1:

                            AudioManager.PlaySound(AudioManager.SOUNDTYPE.CustomerHappy2, false, "", 1);

                            break;
                    }
                }
                else
                {
                    AudioManager.PlaySound(AudioManager.SOUNDTYPE.Fail, false, "", 1);
                }


                if (LeaveWithoutItem == true)
                {
                    ChangeMood(0);
                }
                else
                {
                    // CompareColorResult is 1 after an accepted delivery, so a served customer
                    // shows the top mood sprite.
                    ChangeMood(CompareColorResult);
                }

                MoodSpriteRenderer.gameObject.SetActive(true);

                ActualBehaviorState++;

                if (LeaveWithoutItem == false)
                {
                    // Only served customers are counted.
                    FindObjectOfType<GamePlayManager>().CustomersCount++;
                }

                break;
            case BEHAVIORSTATES.Leave:

                // Uses the same exact-arrival test as GoToDestination, against the recorded spawn
                // position.
                if (Character.transform.position == StartPoint)
                {
                    ActualBehaviorState++;
                }
                else
                {
                    Character.transform.position = Vector3.MoveTowards(Character.transform.position, StartPoint, Time.deltaTime * MovementSpeed);
                }

                break;
            // The object switches itself off, but ActualBehaviorState stays Despawn, which is the
            // condition CustomerManager polls for to schedule the next visit.
            case BEHAVIORSTATES.Despawn:

                AudioManager.PlaySound(AudioManager.SOUNDTYPE.BellRing, false, "", 1);

                MoodSpriteRenderer.gameObject.SetActive(false);

                // Zero scale hides the customer; Spawn restores it to one.
                transform.localScale = Vector3.zero;

                this.gameObject.SetActive(false);

                break;
            default:
                break;
        }
    }

    void CreateNewWish()
    {
        WishBuble.SetActive(true);

        AudioManager.PlaySound(AudioManager.SOUNDTYPE.Wish, false, "", 1);

        // Huge-flask roll: at stage 6 the first customer always wants one and later customers do
        // 70% of the time; at other stages the first customer never does and later customers do
        // 50% of the time.
        WishHugeFlask = false;
        
        if(StoryManager.CurrentStage == 6)
        {
            if(firstCustomer == true)
            {
                WishHugeFlask = true;
            }
            else
            {
                WishHugeFlask = Random.value > 0.3f;
            }
        }
        else
        {
            if (firstCustomer == false)
            {
                WishHugeFlask = Random.value > 0.5f;
            }
        }

        // Without HugeFlasksAllowed (below stage 6) the roll is discarded and the small flask icon
        // is shown.
        if (WishHugeFlask == true && HugeFlasksAllowed == true)
        {
            WishFlasks[0].SetActive(false);
            WishFlasks[1].SetActive(true);
        }
        else
        {
            WishFlasks[0].SetActive(true);
            WishFlasks[1].SetActive(false);
            WishHugeFlask = false;
        }

        // Adopts the previewed colour, then rolls the next preview.
        ItemWishColorType = NextItemWishColorType;

        int NextWishIndex = Random.Range(0, PossibleColorTypeWishes.Length);

        // At stage 2 an index among the first three is rerolled once, which favours the later
        // colours; with six entries, index 3 or above comes up 1/2 + 1/2 × 1/2 = 3/4 of the time.
        if(StoryManager.CurrentStage == 2)
        {
            if(NextWishIndex < 3)
            {
                NextWishIndex = Random.Range(0, PossibleColorTypeWishes.Length);
            }
        }

        NextItemWishColorType = PossibleColorTypeWishes[NextWishIndex];

        // A special wish replaces the rolled preview when Random.value exceeds
        // SpecialWishThreshold; it is black when a second value exceeds BlackWishThreshold and
        // white otherwise. The defaults give 50% special, half of them black; stage 8 gives 70%
        // special with 30% of those black, so about 21% black and 49% white.
        float SpecialWishThreshold = 0.5f;
        float BlackWishThreshold = 0.5f;

        if(StoryManager.CurrentStage == 4)
        {
            BlackWishThreshold = 0.3f;
            SpecialWishThreshold = 0.3f;
        }
        if (StoryManager.CurrentStage == 8)
        {
            BlackWishThreshold = 0.7f;
            SpecialWishThreshold = 0.3f;
        }

        if (Random.value > SpecialWishThreshold)
        {
            

            if (Random.value > BlackWishThreshold)
            {
                // If the chosen special colour is not yet unlocked, the ordinary roll stays; at
                // stage 4 only black can replace it, about 49% of the time.
                if(DarkPotionsAllowed == true)
                {
                    NextItemWishColorType = ColorManager.ColorType.Black;
                }
                
            }
            else
            {
                if(WhitePotionsAllowed == true)
                {
                    NextItemWishColorType = ColorManager.ColorType.White;
                }
                
            }
        }

        foreach (SpriteRenderer SR in ItemWishSpriteRenderer)
        {
            SR.color = ColorManager.ColorTypeToColor(ItemWishColorType);
        }

        ChangeCrystalSphereColor();

        // Clearing the flag last lets the rolls above, and the wait started just before, still
        // treat this as the first customer.
        if (firstCustomer == true)
        {
            firstCustomer = false;
        }

    }

    /// <summary>
    /// Calls itself with a new random pair until the pair's first sprite differs from every
    /// player's first character sprite, so a customer never uses a skin a player is wearing.
    /// </summary>
    void ChangeRandomSkin(int index)
    {
        spriteanimator.ObjectSprites[0] = AnimationSprites[index];
        spriteanimator.ObjectSprites[1] = AnimationSprites[index +1];

        foreach (PlayerController PC in FindObjectOfType<PlayerManager>().PlayerControllers)
        {
            if(PC.CharacterSprites[0] == spriteanimator.ObjectSprites[0])
            {
                ChangeRandomSkin(UnityEngine.Random.Range(0, SkinCount) * 2);

                return;
            }
        }
    }

    void ChangeMood(float value)
    {
        // Three bands: below 0.33 gives the lowest sprite, below 0.67 the middle one, and anything
        // else the top one; 0 gives MoodSprites[0], 0.5 gives [1] and 1 gives [2].
        if(value < 0.33f)
        {
            MoodSpriteRenderer.sprite = MoodSprites[0];
        }
        else if (value < 0.67f)
        {
            MoodSpriteRenderer.sprite = MoodSprites[1];
        }
        else
        {
            MoodSpriteRenderer.sprite = MoodSprites[2];
        }

    }

    void ChangeCrystalSphereColor()
    {
        // Tints the decorations with the preview colour and skips null entries; gameplayman must
        // already be set, which Start does.
        foreach (SpriteRenderer SR in gameplayman.CrystalSphereDecorationSprites)
        {
            if(SR != null)
            {
                SR.color = ColorManager.ColorTypeToColor(NextItemWishColorType);
            }
        }
    }

    /// <summary>
    /// Also stores the result in CompareColorResult, which the Pay state uses to pick the mood
    /// sprite.
    /// </summary>
    float CompareColors(ColorManager.ColorType color1, ColorManager.ColorType color2)
    {
        float Result = 0;

        // Only identical colour types match; there is no partial score.
        if(color1 == color2)
        {
            Result = 1;
        }

        CompareColorResult = Result;

        return Result;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Item"))
        {
            // Deliveries count only while waiting; items that touch the customer in any other
            // state are ignored and keep their colliders.
            if (ActualBehaviorState == BEHAVIORSTATES.Wait && other.gameObject.GetComponent<ItemInfo>() != null)
            {

                float Result = 0;

                ItemInfo II = other.gameObject.GetComponent<ItemInfo>();

                if (II.ItemType == ItemInfo.ITEMTYPE.Potion)
                {

                    // Size rule: a huge wish accepts any size other than small, and a normal wish
                    // accepts only small; && binds tighter than ||, so the two halves are separate
                    // cases.
                    if (WishHugeFlask == true && II.ItemSize != ItemInfo.ITEMSIZE.Small || WishHugeFlask == false && II.ItemSize == ItemInfo.ITEMSIZE.Small)
                    {
                        // A wrong colour or size leaves the item untouched, and the customer keeps
                        // waiting.
                        if (CompareColors(ItemWishColorType, II.ItemColorType) == 1)
                        {
                            bool CountsForLeft = false;
                            // In versus mode (GameMode 2) the side comes from where the potion
                            // arrived: more than 1 unit left of the customer counts for Left,
                            // anything else for Right.
                            if (gameplayman.GameMode == 2)
                            {
                                if (other.gameObject.transform.position.x < transform.position.x - 1)
                                {
                                    CountsForLeft = true;
                                }
                            }


                            // Disabling the collider before reparenting stops the held potion from
                            // triggering again.
                            other.gameObject.GetComponent<BoxCollider>().enabled = false;

                            other.transform.position = HoldingItemSlot.transform.position;
                            other.transform.parent = HoldingItemSlot;
                            HoldingItem = other.gameObject;

                            Result = CompareColors(ItemWishColorType, II.ItemColorType);

                            // Medium or large on a huge wish doubles the tip.
                            float SizeFactor = 1;

                            if (WishHugeFlask == true)
                            {
                                // Only reachable when the size is neither small, medium nor large,
                                // as the check above already filtered small; such sizes halve the
                                // mood.
                                if (II.ItemSize != ItemInfo.ITEMSIZE.Medium && II.ItemSize != ItemInfo.ITEMSIZE.Large)
                                {
                                    Result = Result * 0.5f;
                                }
                                else
                                {
                                    SizeFactor = 2;
                                }
                            }

                            // Tip base is 15 for black, 25 for white, 10 for the first three wish
                            // colours and 12 for entries 3 to 5, multiplied by SizeFactor and the
                            // candy multiplier and then truncated. For example, white in a large
                            // flask after a yellow candy gives 25 × 2 × 1.2 = 60, and a
                            // later-entry colour in a medium flask with the multiplier gives 12 ×
                            // 2 × 1.2 = 28.8, stored as 28.
                            int TipsResult = 0;
                            if (ItemWishColorType == ColorManager.ColorType.Black)
                            {
                                TipsResult = (int)((15 * SizeFactor) * CandyMoneyModificator);

                            }
                            else if (ItemWishColorType == ColorManager.ColorType.White)
                            {
                                TipsResult = (int)((25 * SizeFactor) * CandyMoneyModificator);
                            }
                            else
                            {
                                // Reads indices 0 to 2 directly, so the list needs at least three
                                // entries; indices 3 to 5 are read only when it is longer than
                                // three.
                                if (ItemWishColorType == PossibleColorTypeWishes[0] || ItemWishColorType == PossibleColorTypeWishes[1] || ItemWishColorType == PossibleColorTypeWishes[2])
                                {
                                    TipsResult = (int)((10 * SizeFactor) * CandyMoneyModificator);
                                }
                                if (PossibleColorTypeWishes.Length > 3)
                                {
                                    if (ItemWishColorType == PossibleColorTypeWishes[3] || ItemWishColorType == PossibleColorTypeWishes[4] || ItemWishColorType == PossibleColorTypeWishes[5])
                                    {
                                        TipsResult = (int)((12 * SizeFactor) * CandyMoneyModificator);
                                    }
                                }


                            }

                            // When the item carries giveTips, the shop skill amount is added to
                            // the tip. The popup also includes MoneyTipsBonus, which the separate
                            // AddMoney call below pays, so the figure shown equals the sum of both
                            // payments.
                            if (II.giveTips == true)
                            {
                                gameplayman.AddMoney(TipsResult + SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_SKILL_1));
                                Debug.Log("Mary skill active");
                                moneyPopup.StartMoneyPopupAnimation(TipsResult + SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_SKILL_1) + gameplayman.MoneyTipsBonus);

                            }
                            else
                            {
                                gameplayman.AddMoney(TipsResult);
                                Debug.Log("Mary skill inactive");
                                moneyPopup.StartMoneyPopupAnimation(TipsResult + gameplayman.MoneyTipsBonus);
                            }

                            // The flag stays on CustomerManager until it schedules its next
                            // respawn, for whichever customer despawns first.
                            if (II.reduceWaitTime == true)
                            {
                                FindObjectOfType<CustomerManager>().waitTimeReducedBySkill = true;
                                Debug.Log("Loki skill active");
                            }
                            else
                            {
                                Debug.Log("Loki skill inactive");
                            }

                            gameplayman.AddMoney(gameplayman.MoneyTipsBonus);

                            gameplayman.AddExp(1);

                            // Result is the colour score after any size halving; it feeds the
                            // session mood record and the versus score.
                            gameplayman.Moods.Add(Result);
                            WishBuble.SetActive(false);

                            // Increments the lifetime sold-potions counter kept in the save file.
                            SaveFileManager.SetIntAtIndex(SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_SOLD_POTIONS_TOTAL) + 1, SaveFileConstants.SAVECONSTS.PLAYER_SOLD_POTIONS_TOTAL);

                            if (gameplayman.GameMode == 2)
                            {
                                if (CountsForLeft == true)
                                {
                                    gameplayman.versusman.AddVersusScore(Result, VersusManager.SIDE.Left);
                                }
                                else
                                {
                                    gameplayman.versusman.AddVersusScore(Result, VersusManager.SIDE.Right);
                                }
                            }

                            // Moves from Wait to Pay; StartWaitTime sees the change on its next
                            // tick and hides the timer.
                            ActualBehaviorState++;
                        }
                    }
                }
                else if (II.ItemType == ItemInfo.ITEMTYPE.Candy)
                {
                    // Candies are eaten and destroyed but do not end the wait.
                    if (II.ItemColorType == ColorManager.ColorType.Red)
                    {
                        ColorManager.ColorType PreviousWish = ItemWishColorType;

                        // Red rerolls until the current wish changes colour; each CreateNewWish
                        // also advances the preview and plays the wish sound.
                        while(ItemWishColorType == PreviousWish)
                        {
                            CreateNewWish();
                        }
                        
                    }
                    else if (II.ItemColorType == ColorManager.ColorType.Yellow)
                    {
                        // Yellow raises tips by 20% for this visit; Spawn resets the multiplier
                        // and the bubble tint.
                        CandyMoneyModificator = 1.2f;
                        WishBuble.GetComponent<SpriteRenderer>().color = new Color32(255, 220, 0, 255);

                        Debug.Log("col" + WishBuble.GetComponent<SpriteRenderer>().color);
                    }
                    else if (II.ItemColorType == ColorManager.ColorType.Blue)
                    {
                        // Blue removes 300 ticks of 0.1 s, about 30 seconds, from the elapsed
                        // wait, floored at 0. It also resets the timer colour, so the low-time
                        // warning can sound again.
                        WaitedTime -= 300;

                        if (WaitedTime <= 0)
                        {
                            WaitedTime = 0;
                        }

                        TimerImage.color = Color.white;
                    }

                    AudioManager.PlaySound(AudioManager.SOUNDTYPE.MortarAndPestle, false, "", 1);

                    AudioManager.PlaySound(AudioManager.SOUNDTYPE.CandyEaten, false, "", 1);

                    Destroy(other.gameObject);
                }


            }

        }
    }

    IEnumerator LateInit()
    {
        // Blanking the animator sprites hides the old skin until Init picks a new one.
        spriteanimator.ObjectSprites[0] = null;
        spriteanimator.ObjectSprites[1] = null;

        if (HoldingItem != null)
        {
            Destroy(HoldingItem);
        }

        WishBuble.SetActive(false);

        // After this short pause, the first enable of this instance waits FirstSpawnTime (10 s)
        // before Init.
        yield return new WaitForSeconds(0.01f);

        if (FirstSpawnTime > 0)
        {
            yield return new WaitForSeconds(FirstSpawnTime);

            FirstSpawnTime = 0;
        }

        Init();

        yield return null;
    }


    /// <summary>
    /// Tip multiplier from a yellow candy; reset to 1 on Spawn.
    /// </summary>
    float CandyMoneyModificator = 1;

    GamePlayManager gameplayman;

    /// <summary>
    /// WaitTime is in seconds and WaitedTime counts 0.1 s ticks, so the timer runs for WaitTime ×
    /// 10 ticks.
    /// </summary>
    int WaitTime;
    int WaitedTime;

    IEnumerator StartWaitTime()
    {
        // 60 s by default and 90 for the first customer, plus 12 s per LongerStayCustomersBonus;
        // for example, a bonus of 2 on a later customer gives 84 s, or 840 ticks.
        WaitTime = 60;

        if (firstCustomer == true)
        {
            WaitTime = 90;
        }

        WaitTime += gameplayman.LongerStayCustomersBonus * 12;

        TimerObject.SetActive(true);
        TimerImage.fillAmount = 1;
        TimerImage.color = Color.white;

        yield return new WaitForSeconds(0.01f);

        WaitedTime = 0;

        while (WaitTime*10 >= WaitedTime)
        {
            // The fill drains linearly: after 450 of 600 ticks it is 0.25, and just below that the
            // timer turns red and beeps once.
            TimerImage.fillAmount = 1 - ((float)WaitedTime / (WaitTime * 10));

            if (TimerImage.fillAmount < 0.25f && TimerImage.color != Color.red)
            {
                TimerImage.color = Color.red;

                AudioManager.PlaySound(AudioManager.SOUNDTYPE.TimerBeep, false, "", 1);
            }



            yield return new WaitForSeconds(0.1f);

            // If the customer was served meanwhile, the counter jumps to the limit, and the
            // increment below pushes it past, which ends the loop.
            if (ActualBehaviorState != BEHAVIORSTATES.Wait)
            {
                TimerObject.SetActive(false);
                WaitedTime = WaitTime * 10;
            }

            WaitedTime++;
        }

        // Still waiting at expiry means a timeout: the timer and bubble are hidden, and the
        // customer goes to Pay unserved.
        if (ActualBehaviorState == BEHAVIORSTATES.Wait)
        {
            TimerObject.SetActive(false);
            WishBuble.SetActive(false);
            LeaveWithoutItem = true;
            ActualBehaviorState++;
        }

    }
}
