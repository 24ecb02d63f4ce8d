/*
 * Restores and records the item kept in a storage chest as a six-digit string: three digits for
 * the index into ItemPrefabs, then three for the item's color type. On the first Update it reads
 * the save slot picked by the ObjectController's first int, marks the chest filled, shows the
 * filled sprite and applies the stored prefab and color, then reloads storeditem from the slot
 * picked by chestIndex. SetStoragePrefab encodes an item into that string, and
 * GetStorageItemFromString decodes it, writing the decoded color onto the shared ObjectController
 * as a side effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestController : MonoBehaviour
{
    public GameObject[] ItemPrefabs;
    ObjectController objectcontroller;
    /// <summary>
    /// Six-character code: "012003" means ItemPrefabs[12] with color type 3. A saved value of "0"
    /// marks an empty slot and is never decoded here.
    /// </summary>
    public string storeditem;
    public int chestIndex;
   
    bool firstUpdateDone;

    private void Start()
    {
        objectcontroller = gameObject.GetComponent<ObjectController>();
    }
    private void Update()
    {
        // Runs on the first frame rather than in Start, so this component's Start has already
        // fetched objectcontroller.
        if (!firstUpdateDone) 
        {
            
            ChestController chestController = GetComponent<ChestController>();
            // ObjectInts[0] of 1, 2 or 3 picks a save slot; any other value leaves the chest
            // unchanged.
            switch (objectcontroller.ObjectInts[0])
            {
                case 1:
                    if (!SaveFileManager.GetStringAtIndex(SaveFileConstants.SAVECONSTS.STORAGECHEST_1).Equals("0"))
                    {
                        string itemstr = SaveFileManager.GetStringAtIndex(SaveFileConstants.SAVECONSTS.STORAGECHEST_1);
                        chestController.storeditem = itemstr;
                        // SetStoragePrefab re-encodes storeditem from the prefab and copies the
                        // prefab's own color, so the two color lines below must follow it to
                        // restore the color saved in the string.
                        chestController.SetStoragePrefab(chestController.GetStorageItemFromString(itemstr));
                        objectcontroller.ObjectBools[0] = true;
                        objectcontroller.ObjectSpriteRender.sprite = objectcontroller.ObjectSprites[1];
                        objectcontroller.ObjectColorType = chestController.GetStoredColorType(itemstr);
                        objectcontroller.ObjectColor = ColorManager.ColorTypeToColor(objectcontroller.ObjectColorType);
                    }
                    break;
                case 2:
                    if (!SaveFileManager.GetStringAtIndex(SaveFileConstants.SAVECONSTS.STORAGECHEST_2).Equals("0"))
                    {
                        string itemstr = SaveFileManager.GetStringAtIndex(SaveFileConstants.SAVECONSTS.STORAGECHEST_2);
                        chestController.storeditem = itemstr;
                        chestController.SetStoragePrefab(chestController.GetStorageItemFromString(itemstr));
                        objectcontroller.ObjectBools[0] = true;
                        objectcontroller.ObjectSpriteRender.sprite = objectcontroller.ObjectSprites[1];
                        objectcontroller.ObjectColorType = chestController.GetStoredColorType(itemstr);
                        objectcontroller.ObjectColor = ColorManager.ColorTypeToColor(objectcontroller.ObjectColorType);
                    }
                    break;
                case 3:
                    if (!SaveFileManager.GetStringAtIndex(SaveFileConstants.SAVECONSTS.STORAGECHEST_3).Equals("0"))
                    {
                        string itemstr = SaveFileManager.GetStringAtIndex(SaveFileConstants.SAVECONSTS.STORAGECHEST_3);
                        chestController.storeditem = itemstr;
                        chestController.SetStoragePrefab(chestController.GetStorageItemFromString(itemstr));
                        objectcontroller.ObjectBools[0] = true;
                        objectcontroller.ObjectSpriteRender.sprite = objectcontroller.ObjectSprites[1];
                        objectcontroller.ObjectColorType = chestController.GetStoredColorType(itemstr);
                        objectcontroller.ObjectColor = ColorManager.ColorTypeToColor(objectcontroller.ObjectColorType);
                    }
                    break;
            }
            // chestIndex counts from 0, so 0 maps to slot 1. This overwrites storeditem with the
            // raw save string, including "0" for an empty slot, and other values leave it as it
            // is.
            switch (chestIndex)
            {
                case 0:
                    storeditem = SaveFileManager.GetStringAtIndex(SaveFileConstants.SAVECONSTS.STORAGECHEST_1);
                    break;
                case 1:
                    storeditem = SaveFileManager.GetStringAtIndex(SaveFileConstants.SAVECONSTS.STORAGECHEST_2);
                    break;
                case 2:
                    storeditem = SaveFileManager.GetStringAtIndex(SaveFileConstants.SAVECONSTS.STORAGECHEST_3);
                    break;
            }

            firstUpdateDone = true;
        }
    }
    public void SetStoragePrefab(GameObject item)
    {
        // Encoding then decoding puts the matching entry of ItemPrefabs, not the passed instance,
        // into ObjectItems[0]. The decode also sets the color from the type, which the next two
        // lines replace with the item's actual color.
        storeditem = GetStringFromStorageItem(item);
        objectcontroller.ObjectItems[0] = GetStorageItemFromString(storeditem);
        objectcontroller.ObjectColorType = item.GetComponent<ItemInfo>().ItemColorType;
        objectcontroller.ObjectColor = item.GetComponent<ItemInfo>().ItemColor;
    }
    public GameObject GetStoragePrefab()
    {
        return GetStorageItemFromString(storeditem);
    }
    public string GetStringFromStorageItem(GameObject item)
    {
        // Left-pads to three digits: 7 becomes "007", 42 becomes "042" and 123 stays "123". The
        // decoders read fixed positions, so both numbers must stay below 1000.
        string ConvertIntToString(int i)
        {
            string istr = i + "";
            if (i < 100)
                istr = "0" + istr;
            if (i < 10)
                istr = "0" + istr;
            return istr;
        }
        int idx = 0;
        foreach (GameObject itemprefab in ItemPrefabs)
        {
            // Accepts the prefab name itself, the "(Clone)" suffix Unity adds to instantiated
            // copies, or a " Variant" suffix. If nothing matches, idx ends at ItemPrefabs.Length.
            if (item.name == itemprefab.name || item.name == itemprefab.name + "(Clone)" || item.name == itemprefab.name + " Variant")
            {
                break;
            }
            idx++;
        }
        Color32 c32 = objectcontroller.ObjectColor;
        return ConvertIntToString(idx) + ConvertIntToString((int)(item.GetComponent<ItemInfo>().ItemColorType));
    }
    public GameObject GetStorageItemFromString(string str)
    {
        // Characters 0 to 2 are the prefab index, so "012003" gives 12. The string needs at least
        // six characters, because the color type is read from positions 3 to 5.
        int idx = int.Parse(str[0].ToString() + str[1].ToString() + str[2].ToString());
        // This may run before Start has set the field, so the field is fetched here if it is still
        // null.
        if (objectcontroller == null)
        {
            objectcontroller = gameObject.GetComponent<ObjectController>();
        }
        objectcontroller.ObjectColorType = GetStoredColorType(str);
        objectcontroller.ObjectColor = ColorManager.ColorTypeToColor(objectcontroller.ObjectColorType);

        return ItemPrefabs[idx];
    }
    public Color32 GetStoredColor(string str)
    {
        return ColorManager.ColorTypeToColor(GetStoredColorType(str));
    }
    public ColorManager.ColorType GetStoredColorType(string str)
    {
        // Characters 3 to 5 hold the color type number, so "012003" gives type 3.
        return (ColorManager.ColorType)(int.Parse(str[3].ToString() + str[4].ToString() + str[5].ToString()));
    }
}
