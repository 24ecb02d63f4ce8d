using System.Collections;
using UnityEngine;

/// <summary>
/// One couch co-op player: walks by its input preset, faces the way it walks, carries one item and
/// on the action key uses the station or item it faces.
/// </summary>
public class PlayerController : MonoBehaviour
{
    [Header("Info")]
    public int PlayerIndex;
    public int InputPreset;
    public bool CanMove = true;

    [Header("Values")]
    public float MovementSpeed = 3f;
    public float MovementMultiply = 1;
    public float CurseTime = 5f;

    [Header("Graphics")]
    public SpriteRenderer CharacterSpriteRenderer;
    public Sprite[] CharacterSprites; // 0 side (looking right), 1 down, 2 up

    [Header("Item control")]
    public GameObject HoldingItem;
    public Transform HoldingItemSlot;
    public PlayerItemTrigger PlayerItemTriggerSide;
    public PlayerItemTrigger PlayerItemTriggerDown;
    public PlayerItemTrigger PlayerItemTriggerUp;
    public GameObject TriggerIndicator;

    [Header("Other")]
    public bool CursedByGhost;

    // 0 side, 1 down, 2 up, the same index as CharacterSprites.
    private int Facing = 1;
    private bool SouthButtonWasPressed;

    // Up, left, down, right and action key of the keyboard presets 0 to 3. Presets 4 to 7 are the
    // gamepads 1 to 4.
    private static readonly KeyCode[][] PresetKeys =
    {
        new KeyCode[] { KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D, KeyCode.E },
        new KeyCode[] { KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.Return },
        new KeyCode[] { KeyCode.I, KeyCode.J, KeyCode.K, KeyCode.L, KeyCode.O },
        new KeyCode[] { KeyCode.Keypad5, KeyCode.Keypad1, KeyCode.Keypad2, KeyCode.Keypad3, KeyCode.Keypad4 },
    };

    void Start()
    {
        SetFacing(Facing);
    }

    void Update()
    {
        Vector2 direction = ReadDirection();
        bool actionPressed = ReadAction();

        if (CanMove)
        {
            // The ghost's curse turns the controls around.
            if (CursedByGhost)
            {
                direction = -direction;
            }
            if (direction != Vector2.zero)
            {
                Vector3 move = new Vector3(direction.x, 0, direction.y);
                if (move.magnitude > 1)
                {
                    move = move.normalized;
                }
                transform.position += move * MovementSpeed * MovementMultiply * Time.deltaTime;
                Face(direction);
            }
            if (actionPressed)
            {
                Action();
            }
        }

        CharacterSpriteRenderer.sprite = CharacterSprites[Facing];

        // The item is not parented: a thief or ghost takes it by setting HoldingItem.
        if (HoldingItem != null)
        {
            HoldingItem.transform.position = HoldingItemSlot.position;
        }
        TriggerIndicator.SetActive(HoldingItem != null);
        TriggerIndicator.transform.position = DropPosition();
    }

    private Vector2 ReadDirection()
    {
        if (InputPreset < 4)
        {
            KeyCode[] keys = PresetKeys[InputPreset];
            Vector2 direction = Vector2.zero;
            if (Input.GetKey(keys[0])) direction.y += 1;
            if (Input.GetKey(keys[1])) direction.x -= 1;
            if (Input.GetKey(keys[2])) direction.y -= 1;
            if (Input.GetKey(keys[3])) direction.x += 1;
            return direction;
        }
        return GamepadManager.LeftStickValue(InputPreset - 4) + GamepadManager.DPadValue(InputPreset - 4);
    }

    /// <summary>
    /// True on the frame the action key or the gamepad's south button goes down.
    /// </summary>
    private bool ReadAction()
    {
        if (InputPreset < 4)
        {
            return Input.GetKeyDown(PresetKeys[InputPreset][4]);
        }
        bool pressed = GamepadManager.SouthButtonValue(InputPreset - 4) > 0.5f;
        bool pressedNow = pressed && !SouthButtonWasPressed;
        SouthButtonWasPressed = pressed;
        return pressedNow;
    }

    private void Face(Vector2 direction)
    {
        if (Mathf.Abs(direction.x) >= Mathf.Abs(direction.y))
        {
            // The side sprite and trigger look right; walking left mirrors the whole player.
            transform.localScale = new Vector3(direction.x < 0 ? -1 : 1, 1, 1);
            SetFacing(0);
        }
        else
        {
            SetFacing(direction.y < 0 ? 1 : 2);
        }
    }

    private void SetFacing(int facing)
    {
        Facing = facing;
        PlayerItemTriggerSide.gameObject.SetActive(facing == 0);
        PlayerItemTriggerDown.gameObject.SetActive(facing == 1);
        PlayerItemTriggerUp.gameObject.SetActive(facing == 2);
    }

    private PlayerItemTrigger FacingTrigger()
    {
        switch (Facing)
        {
            case 0:
                return PlayerItemTriggerSide;
            case 1:
                return PlayerItemTriggerDown;
            default:
                return PlayerItemTriggerUp;
        }
    }

    /// <summary>
    /// The tile in front of the player: the facing trigger's position on whole units.
    /// </summary>
    private Vector3 DropPosition()
    {
        Vector3 front = FacingTrigger().transform.position;
        return new Vector3(Mathf.RoundToInt(front.x), front.y, Mathf.RoundToInt(front.z));
    }

    private void Action()
    {
        GameObject target = FacingTrigger().TriggerTarget;
        // A target switched off (a herb in the mortar, a flask holder while it brews) gets no exit
        // call, so it counts as nothing.
        if (target != null && !target.activeInHierarchy)
        {
            target = null;
        }
        ItemInfo item = HoldingItem != null ? HoldingItem.GetComponent<ItemInfo>() : null;

        if (target != null && target.GetComponent<ObjectController>() != null)
        {
            ObjectController station = target.GetComponent<ObjectController>();
            if (CanUseStation(station, item))
            {
                UseStation(station, item);
            }
        }
        else if (HoldingItem != null)
        {
            DropItem(DropPosition());
        }
        else if (target != null)
        {
            PickUpItem(target);
        }
    }

    /// <summary>
    /// ActivateObject checks neither the held item nor the station's state, so the player asks
    /// here whether the station can do anything with what it holds.
    /// </summary>
    private bool CanUseStation(ObjectController station, ItemInfo item)
    {
        switch (station.ObjectType)
        {
            // The bucket: the well fills it, the plant and the water tank take its water.
            case ObjectController.OBJECTTYPE.Well:
                return item != null && item.ItemType == ItemInfo.ITEMTYPE.BucketEmpty;
            case ObjectController.OBJECTTYPE.Plant:
                return item != null && item.ItemType == ItemInfo.ITEMTYPE.BucketFull && !station.IsProcessing;
            case ObjectController.OBJECTTYPE.BrewingStandWaterTank:
                return item != null && item.ItemType == ItemInfo.ITEMTYPE.BucketFull && !station.ObjectBools[0];

            // The dust tank and the flask holder take the held item themselves through HoldingItem.
            case ObjectController.OBJECTTYPE.BrewingStandDustTank:
                return item != null && (item.ItemType == ItemInfo.ITEMTYPE.Dust || item.ItemType == ItemInfo.ITEMTYPE.Coal) && !station.ObjectBools[1];
            case ObjectController.OBJECTTYPE.BrewingStandFlaskHolder:
                return item != null && item.ItemType == ItemInfo.ITEMTYPE.FlaskEmpty;

            // The flask box hands a flask to empty hands; the trash destroys the held item.
            case ObjectController.OBJECTTYPE.FlaskBox:
                return item == null;
            case ObjectController.OBJECTTYPE.Trash:
                return item != null;

            // A full chest hands out its item; an empty one stores the held item when it is one of
            // the chest's prefabs, the first three digits of its code.
            case ObjectController.OBJECTTYPE.Chest:
                if (station.ObjectBools[0])
                {
                    return item == null;
                }
                ChestController chest = station.GetComponent<ChestController>();
                return item != null && int.Parse(chest.GetStringFromStorageItem(HoldingItem).Substring(0, 3)) < chest.ItemPrefabs.Length;

            // These work on a herb (the colour inverter on a potion too) that lands in their trigger.
            case ObjectController.OBJECTTYPE.MortarAndPestle:
            case ObjectController.OBJECTTYPE.Furnace:
            case ObjectController.OBJECTTYPE.CandyMaker:
                return item != null && item.ItemType == ItemInfo.ITEMTYPE.Herb && !station.IsProcessing;
            case ObjectController.OBJECTTYPE.ColorInverter:
                return item != null && (item.ItemType == ItemInfo.ITEMTYPE.Herb || item.ItemType == ItemInfo.ITEMTYPE.Potion) && !station.IsProcessing;

            default:
                return false;
        }
    }

    private void UseStation(ObjectController station, ItemInfo item)
    {
        // Skin skills on stations, read and cleared by ActivateObject: 2 brews faster, 4 grows
        // plants faster.
        int skin = GameSettings.PlayerCharacterSkins[PlayerIndex];
        if (skin == 2 && (station.ObjectType == ObjectController.OBJECTTYPE.BrewingStandWaterTank || station.ObjectType == ObjectController.OBJECTTYPE.BrewingStandDustTank || station.ObjectType == ObjectController.OBJECTTYPE.BrewingStandFlaskHolder))
        {
            station.IsInfluencedBySkill = true;
        }
        if (skin == 4 && station.ObjectType == ObjectController.OBJECTTYPE.Plant)
        {
            station.IsInfluencedBySkill = true;
        }

        station.ActivateObject(this);

        switch (station.ObjectType)
        {
            case ObjectController.OBJECTTYPE.Well:
            case ObjectController.OBJECTTYPE.Plant:
            case ObjectController.OBJECTTYPE.BrewingStandWaterTank:
                item.UseItem(); // fills or empties the bucket
                break;

            case ObjectController.OBJECTTYPE.MortarAndPestle:
            case ObjectController.OBJECTTYPE.Furnace:
            case ObjectController.OBJECTTYPE.CandyMaker:
            case ObjectController.OBJECTTYPE.ColorInverter:
                DropItem(station.transform.position);
                break;
        }
    }

    private void PickUpItem(GameObject item)
    {
        HoldingItem = item;
        HoldingItem.GetComponent<Collider>().enabled = false;
        // The carried item's collider is off, so no trigger reports that it left.
        PlayerItemTriggerSide.TriggerTarget = null;
        PlayerItemTriggerDown.TriggerTarget = null;
        PlayerItemTriggerUp.TriggerTarget = null;
        TriggerIndicator.SetActive(true);
        AudioManager.PlaySound(AudioManager.SOUNDTYPE.HoldItem);
    }

    /// <summary>
    /// Puts the item down at position (the tile in front, or onto a station), where a station's or
    /// customer's trigger can take it.
    /// </summary>
    private void DropItem(Vector3 position)
    {
        // Skin skills carried by the items this player puts down: 1 tips, 3 faster mortar,
        // 5 faster furnace, 9 customers come back sooner.
        ItemInfo item = HoldingItem.GetComponent<ItemInfo>();
        switch (GameSettings.PlayerCharacterSkins[PlayerIndex])
        {
            case 1:
                item.giveTips = true;
                break;
            case 3:
                item.reduceMortarTime = true;
                break;
            case 5:
                item.reduceFurnaceTime = true;
                break;
            case 9:
                item.reduceWaitTime = true;
                break;
        }

        HoldingItem.transform.position = position;
        HoldingItem.GetComponent<Collider>().enabled = true;
        HoldingItem = null;
        TriggerIndicator.SetActive(false);
        AudioManager.PlaySound(AudioManager.SOUNDTYPE.LayDownItem);
    }

    public void CursePlayer()
    {
        StartCoroutine(Curse());
    }

    private IEnumerator Curse()
    {
        CursedByGhost = true;
        yield return new WaitForSeconds(CurseTime);
        CursedByGhost = false;
    }
}
