/*
 * Runs a single wandering NPC whose per-type behaviour is chosen by Type. Start tints the sprite,
 * starts the idle animation and, for Default and Thief, a coroutine that picks a random MoveState
 * each interval. It then starts the spawn animation and the lifetime timer. FixedUpdate moves the
 * character one step in the MoveState direction, starting a walk cycle when none is running.
 * Collision and trigger callbacks carry out the type rules: thieves take items and leave, ghosts
 * make players drop items and curse them, and slimes slow players. Slimes keep the slowed players
 * in InfluencedPlayerControllersList so their speed can be reset on exit or despawn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NPCController : MonoBehaviour {

    /// <summary>
    /// Type selects the branches taken in Start, SpawnAnimation, DespawnAnimation and the collision
    /// and trigger callbacks; Ghost and Slime get no random-movement coroutine from Start.
    /// </summary>
    public enum NPCType
    {
        Default,
        Thief,
        Ghost,
        Slime
    }

    [Header("Objects")]
    public GameObject Character;
    public SpriteRenderer CharacterSpriteRenderer;
    /// <summary>
    /// Indices 0 and 1 are the idle frames and 1 to 3 the walk frames, so at least four sprites are
    /// needed.
    /// </summary>
    public Sprite[] CharacterSprites;

    [Header("Item control")]
    public GameObject HoldingItem;
    public Transform HoldingItemSlot;

    [Header("Values")]
    public float MovementSpeed = 1;
    /// <summary>
    /// Seconds between two random direction picks in BehaviorMoveRandom.
    /// </summary>
    public float MoveRandomTimeIntervall = 5f;

    [Header("Behavior")]
    public bool MoveRandom;
    public bool AvoidObstacles;
    public NPCType Type = NPCType.Default;
    /// <summary>
    /// Read only by SpawnAfterKill, and only for slimes.
    /// </summary>
    public bool elite = false;
    /// <summary>
    /// Seconds before the automatic despawn; 0 turns the automatic despawn off, because
    /// DespawnAfterTime skips Despawn for a zero time.
    /// </summary>
    public float LifeTime;

    public NPCSpawnManager spawnerAfterKill;

    [Header("Effects")]
    public ParticleSystem WalkParticles;
    public ParticleSystem SpawnParticles;
    public ParticleSystem DespawnParticles;
    public ParticleSystem[] OtherParticles;

    public Color[] RandomSpriteColors;

    [Header("Other")]
    public int MoveState;
    private bool Idle = true;
    /// <summary>
    /// Holds the running walk cycle so MoveInDirection starts only one at a time; WalkAnimation
    /// sets it back to null when the cycle ends.
    /// </summary>
    private Coroutine ActualAnimation;
    /// <summary>
    /// Stops repeated collisions from stacking AvoidObstacle coroutines until its 0.1 s cooldown
    /// ends.
    /// </summary>
    private bool isAvoiding;

    /// <summary>
    /// Set when DespawnAnimation begins so a SpawnAnimation that is still running does not restore
    /// MovementSpeed.
    /// </summary>
    private bool isDespawning;
    /// <summary>
    /// Set only by a slime while it grows; until then OnTriggerEnter destroys the slime if it
    /// overlaps an item or another slime.
    /// </summary>
    private bool isSpawnedSuccessfully;

    /// <summary>
    /// Players this slime has slowed; each one is reset to MovementMultiply 1 on trigger exit, on
    /// despawn or on an early destroy.
    /// </summary>
    public List<PlayerController> InfluencedPlayerControllersList;

    void Start()
    {
        if (Character == null)
            Character = gameObject;

        // Runs for the NPC's whole life but swaps frames only while MoveState is 0.
        StartCoroutine(IdleAnimation(0.25f));

        if (RandomSpriteColors.Length != 0)
        {
            int colorIndex = UnityEngine.Random.Range(0, RandomSpriteColors.Length);
            // A colour set before Start, such as the one from NPCSpawnManager.ForceSpawning, is
            // kept unless it is pure white.
            if (CharacterSpriteRenderer.color == Color.white)
                CharacterSpriteRenderer.color = RandomSpriteColors[colorIndex];

            // Particles take the final sprite tint, whether it was picked here or set beforehand.
            WalkParticles.startColor = CharacterSpriteRenderer.color;
            SpawnParticles.startColor = CharacterSpriteRenderer.color;
        }

        switch (Type)
        {
            case NPCType.Default:
                StartCoroutine(BehaviorMoveRandom(MoveRandomTimeIntervall));
                break;
            case NPCType.Thief:
                StartCoroutine(BehaviorMoveRandom(MoveRandomTimeIntervall));
                break;
        }

        // Spawn and the lifetime timer run as parallel coroutines; for Thief and Ghost the spawn
        // sound plays at once, while the slime sound follows after a 0.1 s delay.
        Spawn();
        StartCoroutine(DespawnAfterTime(LifeTime));
    }

    void Update()
    {
        //Item Handling
        HoldItem();
    }

    private void FixedUpdate()
    {
        MoveCharacter(MoveState);
    }

    private void MoveCharacter(int state)
    {
        MoveInDirection(state);
    }

    public void MoveInDirection(int dir) //0= - 1=Left 2=Up 3=Right 4= Down
    {
        switch (dir)
        {
            case 1:
                // Lerp toward a point one unit away with t = 0.1 * MovementSpeed moves 0.1 units
                // per physics step at speed 1; Lerp clamps t, so speeds above 10 still move only
                // one unit, and speed 0 (during spawn or despawn) freezes the NPC.
                Character.transform.position = Vector3.Lerp(Character.transform.position, Character.transform.position + Vector3.left, 0.1f * MovementSpeed);
                // Facing comes from a negative x scale on Character, so left and right mirror
                // every child, HoldingItemSlot included.
                Character.transform.localScale = new Vector3(-1f, 1f, 1f);
                if (ActualAnimation == null)
                    ActualAnimation = StartCoroutine(WalkAnimation(0.07f));
                break;
            case 3:
                Character.transform.position = Vector3.Lerp(Character.transform.position, Character.transform.position + Vector3.right, 0.1f * MovementSpeed);
                Character.transform.localScale = new Vector3(1f, 1f, 1f);
                if (ActualAnimation == null)
                    ActualAnimation = StartCoroutine(WalkAnimation(0.07f));
                break;
            case 2:
                // Up and down move along z, so movement stays on the XZ plane; state 0 and any
                // unknown value leave the NPC still.
                Character.transform.position = Vector3.Lerp(Character.transform.position, Character.transform.position + Vector3.forward, 0.1f * MovementSpeed);
                if (ActualAnimation == null)
                    ActualAnimation = StartCoroutine(WalkAnimation(0.07f));
                break;
            case 4:
                Character.transform.position = Vector3.Lerp(Character.transform.position, Character.transform.position + Vector3.back, 0.1f * MovementSpeed);
                if (ActualAnimation == null)
                    ActualAnimation = StartCoroutine(WalkAnimation(0.07f));
                break;
        }
    }

    void HoldItem()
    {
        // The held item glides toward the slot at 10 units per second, scaled by deltaTime so the
        // speed does not depend on frame rate.
        if (HoldingItem != null)
            HoldingItem.transform.position = Vector3.MoveTowards(HoldingItem.transform.position, HoldingItemSlot.transform.position, 10f * Time.deltaTime); ;
    }

    /// <summary>
    /// Needs ItemInfo and a Collider on the item; re-enabling the collider lets the item be picked
    /// up or triggered again.
    /// </summary>
    public void ReleaseItem(bool DestroyOnRelease = false)
    {
        if (HoldingItem != null)
        {
            HoldingItem.GetComponent<ItemInfo>().canBeDestroyed = DestroyOnRelease;
            HoldingItem.GetComponent<Collider>().enabled = true;
            // Lerp with t = 1 returns the end point, so the item snaps to the NPC position rounded
            // per axis; for example (2.6, 0.4, -1.5) gives (3, 0, -2), since RoundToInt rounds
            // halves to even.
            HoldingItem.transform.position = Vector3.Lerp(HoldingItem.transform.position, new Vector3(Mathf.RoundToInt(gameObject.transform.position.x),
                                                                                                      Mathf.RoundToInt(gameObject.transform.position.y),
                                                                                                      Mathf.RoundToInt(gameObject.transform.position.z)), 1f);
            HoldingItem = null;
        }

    }

    public void Spawn()
    {
        StartCoroutine(SpawnAnimation());
    }

    /// <summary>
    /// delay is the number of seconds between the call and the start of the despawn steps;
    /// isDespawning is set at once.
    /// </summary>
    public void Despawn(float delay = 0)
    {
        StartCoroutine(DespawnAnimation(delay));
    }

    /// <summary>
    /// Only an elite slime with an assigned spawner spawns a follow-up: the spawner's first prefab
    /// at its first spawn position, in this slime's tint and unflipped.
    /// </summary>
    public void SpawnAfterKill()
    {
        if (spawnerAfterKill != null)
        {
            if (Type == NPCType.Slime && elite == true)
            {
                spawnerAfterKill.ForceSpawning(spawnerAfterKill.NPCPrefabs[0], spawnerAfterKill.SpawnPositions[0], CharacterSpriteRenderer.color, false);
            }
        }
    }

    /// <summary>
    /// Plays frames 1, 2, 3, 2 for duration seconds each, so 0.28 s per cycle at 0.07; the idle
    /// frame and stopped particles return only if the NPC has stopped, and otherwise the next
    /// FixedUpdate starts a new cycle.
    /// </summary>
    IEnumerator WalkAnimation(float duration)
    {
        WalkParticles.enableEmission = true;

        CharacterSpriteRenderer.sprite = CharacterSprites[1];
        yield return new WaitForSeconds(duration);

        CharacterSpriteRenderer.sprite = CharacterSprites[2];
        yield return new WaitForSeconds(duration);

        CharacterSpriteRenderer.sprite = CharacterSprites[3];
        yield return new WaitForSeconds(duration);

        CharacterSpriteRenderer.sprite = CharacterSprites[2];
        yield return new WaitForSeconds(duration);

        if (MoveState == 0)
        {
            CharacterSpriteRenderer.sprite = CharacterSprites[0];
            WalkParticles.enableEmission = false;
        }
        ActualAnimation = null;
    }

    /// <summary>
    /// Alternates frames 0 and 1; the extra yield at the end of each pass keeps the loop from
    /// spinning within one frame while the NPC walks.
    /// </summary>
    IEnumerator IdleAnimation(float duration)
    {
        while (Idle)
        {
            if (MoveState == 0)
            {
                CharacterSpriteRenderer.sprite = CharacterSprites[0];
                yield return new WaitForSeconds(duration);
                CharacterSpriteRenderer.sprite = CharacterSprites[1];
                yield return new WaitForSeconds(duration);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Hides the sprite with a fully transparent colour and freezes movement; the colour returns
    /// after 0.5 s and the speed after another 1 s, unless a despawn has begun in the meantime.
    /// </summary>
    IEnumerator SpawnAnimation()
    {
        float savedMoveSpeed = MovementSpeed;
        Color DefaultColor = CharacterSpriteRenderer.color;

        CharacterSpriteRenderer.color = new Color(0, 0, 0, 0);
        MovementSpeed = 0;
        SpawnParticles.Play();

        switch (Type)
        {
            case NPCType.Thief:
                AudioManager.PlaySound(AudioManager.SOUNDTYPE.SpawnThief);
                break;
            case NPCType.Ghost:
                AudioManager.PlaySound(AudioManager.SOUNDTYPE.Ghost);
                break;
            case NPCType.Slime:
                StartCoroutine(DelaySound(0.1f, AudioManager.SOUNDTYPE.SlimeSpawn));
                // A coin flip mirrors the whole object, not only the sprite.
                if (UnityEngine.Random.Range(0,2) == 0)
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                }

                // The slime sprite grows along x from 0.1 in steps of 0.1 every 0.05 s, about nine
                // steps or 0.45 s, while y stays 1; it then snaps to one so float drift leaves no
                // partial scale.
                CharacterSpriteRenderer.transform.localScale = Vector3.one * 0.1f;
                while (CharacterSpriteRenderer.transform.localScale.x < 1)
                {
                    CharacterSpriteRenderer.transform.localScale += Vector3.one * 0.1f;
                    CharacterSpriteRenderer.transform.localScale = new Vector3(CharacterSpriteRenderer.transform.localScale.x, 1, 1);
                    yield return new WaitForSeconds(0.05f);

                    // The tint comes back after the first growth step, and the slime counts as
                    // spawned from then on.
                    CharacterSpriteRenderer.color = DefaultColor;
                    isSpawnedSuccessfully = true;
                }
                CharacterSpriteRenderer.transform.localScale = Vector3.one;
                break;
        }

        // For a slime these waits come after the growth, so its speed returns about 1.5 s after
        // the growth ends.
        yield return new WaitForSeconds(0.5f);

        CharacterSpriteRenderer.color = DefaultColor;

        yield return new WaitForSeconds(1f);

        if (!isDespawning)
            MovementSpeed = savedMoveSpeed;

        yield return null;
    }

    /// <summary>
    /// Turns off every collider on the NPC so no more collisions or triggers fire, then destroys
    /// any held item with it; the sprite fades after 0.5 s and the object is destroyed 1 s after
    /// that.
    /// </summary>
    IEnumerator DespawnAnimation(float delay)
    {
        isDespawning = true;
        yield return new WaitForSeconds(delay);

        foreach (var ownCollider in gameObject.GetComponents<Collider>())
            ownCollider.enabled = false;

        if (HoldingItem != null)
            Destroy(HoldingItem);

        MovementSpeed = 0;
        SpawnParticles.Play();

        switch (Type)
        {
            case NPCType.Thief:
                AudioManager.PlaySound(AudioManager.SOUNDTYPE.DespawnThief);
                break;
            case NPCType.Slime:
                // Slowed players are reset to full speed here, before this slime goes away.
                foreach(PlayerController player in InfluencedPlayerControllersList)
                {
                    player.MovementMultiply = 1;
                }
                gameObject.GetComponent<Collider>().enabled = false;
                AudioManager.PlaySound(AudioManager.SOUNDTYPE.SlimeDespawn);
                SpawnAfterKill();

                // Shrinks along x by 0.1 every 0.05 s until it is 0.1 or less, then sets the scale
                // to zero so nothing stays visible.
                while (CharacterSpriteRenderer.transform.localScale.x > 0.1f)
                {
                    CharacterSpriteRenderer.transform.localScale -= Vector3.one * 0.1f;
                    CharacterSpriteRenderer.transform.localScale = new Vector3(CharacterSpriteRenderer.transform.localScale.x, 1, 1);
                    yield return new WaitForSeconds(0.05f);
                }
                CharacterSpriteRenderer.transform.localScale = Vector3.zero;
                break;
        }

        yield return new WaitForSeconds(0.5f);

        CharacterSpriteRenderer.color = new Color(0, 0, 0, 0);

        yield return new WaitForSeconds(1f);

        Destroy(gameObject);
        yield return null;
    }

    /// <summary>
    /// With time 0 the coroutine waits zero seconds and skips Despawn, so that NPC lives until
    /// something else despawns it.
    /// </summary>
    IEnumerator DespawnAfterTime(float time)
    {
        yield return new WaitForSeconds(time);
        if (time != 0)
            Despawn();
    }

    /// <summary>
    /// MoveRandom is read once per interval, so clearing it stops new picks after the current wait,
    /// and MoveState keeps its last value.
    /// </summary>
    IEnumerator BehaviorMoveRandom(float time)
    {
        while (MoveRandom)
        {
            // Range's integer maximum is exclusive, so this picks 0 to 4: idle, left, up, right
            // or down.
            MoveState = UnityEngine.Random.Range(0, 5);

            yield return new WaitForSeconds(time);
        }

        yield return null;
    }

    /// <summary>
    /// Turns to a perpendicular direction with even odds: left or right becomes up or down, and up
    /// or down becomes left or right; an idle NPC stays idle.
    /// </summary>
    IEnumerator AvoidObstacle()
    {
        switch (MoveState)
        {
            case 1:
                if (UnityEngine.Random.value < 0.5f)
                    MoveState = 2;
                else
                    MoveState = 4;
                break;
            case 2:
                if (UnityEngine.Random.value < 0.5f)
                    MoveState = 1;
                else
                    MoveState = 3;
                break;
            case 3:
                if (UnityEngine.Random.value < 0.5f)
                    MoveState = 2;
                else
                    MoveState = 4;
                break;
            case 4:
                if (UnityEngine.Random.value < 0.5f)
                    MoveState = 1;
                else
                    MoveState = 3;
                break;
        }
        // The 0.1 s wait is the cooldown before isAvoiding clears and another collision can turn
        // the NPC again.
        yield return new WaitForSeconds(0.1f);

        isAvoiding = false;
        yield return null;
    }

    IEnumerator DelaySound(float delay, AudioManager.SOUNDTYPE Sound)
    {
        yield return new WaitForSeconds(delay);
        AudioManager.PlaySound(Sound);
    }

    /// <summary>
    /// Returns true when the saved skin preset for the player's index (0 to 3) equals 8; any other
    /// index returns false; a true result protects against theft, the ghost's effects and the slime
    /// slowdown.
    /// </summary>
    bool RallanixSkillCheck(PlayerController player)
    {
        bool isImmune = false;
        switch (player.PlayerIndex)
        {
            case 0:
                if (SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PRESET_SKIN_PLAYER_1) == 8)
                    isImmune = true;
                break;
            case 1:
                if (SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PRESET_SKIN_PLAYER_2) == 8)
                    isImmune = true;
                break;
            case 2:
                if (SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PRESET_SKIN_PLAYER_3) == 8)
                    isImmune = true;
                break;
            case 3:
                if (SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PRESET_SKIN_PLAYER_4) == 8)
                    isImmune = true;
                break;
        }
        return isImmune;
    }

    /// <summary>
    /// Any collision starts avoidance when enabled, whatever the NPC type or the thing hit.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (AvoidObstacles)
        {
            if (!isAvoiding)
            {
                isAvoiding = true;
                StartCoroutine(AvoidObstacle());
            }
        }

        switch (Type)
        {
            case NPCType.Thief:
                if (collision.gameObject.tag == "Player")
                {
                    PlayerController player = collision.gameObject.GetComponent<PlayerController>();
                    // A thief takes the item only while empty-handed and only for Potion, Dust or
                    // Candy; HoldItem then pulls the item to the slot, and the item is destroyed
                    // with the thief 5 s later unless it is released first.
                    if (HoldingItem == null)
                    {
                        if (player.HoldingItem != null && !RallanixSkillCheck(player))
                        {
                            if (player.HoldingItem.GetComponent<ItemInfo>().ItemType == ItemInfo.ITEMTYPE.Potion || player.HoldingItem.GetComponent<ItemInfo>().ItemType == ItemInfo.ITEMTYPE.Dust || player.HoldingItem.GetComponent<ItemInfo>().ItemType == ItemInfo.ITEMTYPE.Candy)
                            {
                                HoldingItem = player.HoldingItem;
                                player.HoldingItem = null;
                                AudioManager.PlaySound(AudioManager.SOUNDTYPE.HoldItem);
                                AudioManager.PlaySound(AudioManager.SOUNDTYPE.StealThief);
                                Despawn(5f);
                            }
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// While the NPC stays pressed against something, avoidance is started again after each
    /// cooldown, so it keeps turning until it is free.
    /// </summary>
    private void OnCollisionStay(Collision collision)
    {
        if (AvoidObstacles && !isAvoiding)
        {
            isAvoiding = true;
            StartCoroutine(AvoidObstacle());
        }
    }

    void OnTriggerEnter(Collider other)
    {
        switch (Type)
        {
            case NPCType.Default:
                break;
            case NPCType.Thief:
                if (HoldingItem == null)
                {
                    // A thief also picks up a loose Potion, Dust or Candy it touches; turning off
                    // the item's collider keeps it from triggering again while it is carried.
                    if (other.GetComponent<ItemInfo>()?.ItemType == ItemInfo.ITEMTYPE.Potion || other.GetComponent<ItemInfo>()?.ItemType == ItemInfo.ITEMTYPE.Dust || other.GetComponent<ItemInfo>()?.ItemType == ItemInfo.ITEMTYPE.Candy)
                    {
                        AudioManager.PlaySound(AudioManager.SOUNDTYPE.StealThief);
                        other.GetComponent<Collider>().enabled = false;
                        HoldingItem = other.gameObject;
                        Despawn(5f);
                    }
                }
                break;
            case NPCType.Ghost:
                // The player's item is dropped where it is and its collider re-enabled, and the
                // curse is applied only once; the ghost plays its sound and despawns on any player
                // touch, even a protected one.
                if (other.gameObject.tag == "Player")
                {
                    PlayerController player = other.gameObject.GetComponent<PlayerController>();
                    if (player.HoldingItem != null && !RallanixSkillCheck(player))
                    {
                        GameObject itemToLayDown = player.HoldingItem;
                        player.HoldingItem = null;
                        AudioManager.PlaySound(AudioManager.SOUNDTYPE.LayDownItem);
                        itemToLayDown.GetComponent<Collider>().enabled = true;
                    }

                    if (!player.CursedByGhost && !RallanixSkillCheck(player))
                    {
                        player.CursePlayer();
                    }
                    AudioManager.PlaySound(AudioManager.SOUNDTYPE.DespawnThief);
                    Despawn();

                }
                break;
            case NPCType.Slime:
                if (!isSpawnedSuccessfully)
                {
                    // && binds tighter than ||, so this matches any item, or another NPC of type
                    // Slime; a slime that overlaps one while growing is destroyed with no
                    // animation and resets the players it has slowed.
                    if (other.gameObject.GetComponent<ItemInfo>() != null || other.gameObject.GetComponent<NPCController>() != null && other.gameObject.GetComponent<NPCController>().Type == NPCType.Slime)
                    {
                        gameObject.GetComponent<Collider>().enabled = false;
                        foreach (PlayerController player in InfluencedPlayerControllersList)
                        {
                            player.MovementMultiply = 1;
                        }
                        Destroy(gameObject);
                        return;
                    }
                }

                // The enter sound plays for every player, but only a player without the skin
                // protection is cut to a tenth of normal speed and tracked.
                if (other.gameObject.tag == "Player")
                {
                    PlayerController player = other.gameObject.GetComponent<PlayerController>();
                    AudioManager.PlaySound(AudioManager.SOUNDTYPE.SlimeEnter, false, "SlimeEnter", 0.5f);
                    if (!RallanixSkillCheck(player))
                    {
                        other.gameObject.GetComponent<PlayerController>().MovementMultiply = 0.1f;
                        InfluencedPlayerControllersList.Add(other.GetComponent<PlayerController>());
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Leaving sets the multiplier back to 1, not to any earlier value; an item leaving turns this
    /// slime's collider back on.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        switch (Type)
        {
            case NPCType.Default:
                break;
            case NPCType.Thief:
                break;
            case NPCType.Ghost:
                break;
            case NPCType.Slime:
                if (other.gameObject.tag == "Player")
                {
                    AudioManager.PlaySound(AudioManager.SOUNDTYPE.SlimeExit, false, "SlimeExit", 0.5f);
                    other.gameObject.GetComponent<PlayerController>().MovementMultiply = 1;
                    InfluencedPlayerControllersList.Remove(other.GetComponent<PlayerController>());
                }
                else if (other.gameObject.GetComponent<ItemInfo>() != null)
                {
                    gameObject.GetComponent<Collider>().enabled = true;
                }
                break;
        }
    }
}
