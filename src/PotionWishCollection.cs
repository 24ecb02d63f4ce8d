/*
 * An asset holding a list of potion wishes, each made of a colour and whether the potion is huge.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PotionWishCollection", menuName = "ScriptableObjects/PotionWishCollection")]
public class PotionWishCollection : ScriptableObject
{
    public List<PotionWish> PotionWishes;
}

[System.Serializable]
public class PotionWish
{
    public ColorManager.ColorType PotionColor;
    public bool HugePotion;
}
