/*
 * Holds an item's type, size, color and flags, and animates the item when it changes. Start turns
 * the color type into a tint. Each UseItem overload and HueItem plays a short scale pulse, then
 * either switches a bucket between empty and full or recolors the sprite. When ground destroying
 * is enabled, touching an object tagged GroundDestroyer breaks flasks, potions, dust, coal and
 * herbs: a sound plays, waste is spawned, and the item blinks and is destroyed while the waste
 * stays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ItemInfo : MonoBehaviour
{
    public enum ITEMTYPE
    {
        FlaskEmpty,
        Potion,
        BucketEmpty,
        BucketFull,
        Herb,
        Dust,
        Coal,
        Candy
    }
    public enum ITEMSIZE
    {
        Default,
        Small,
        Medium,
        Large
    }
    public ITEMTYPE ItemType;
    public ITEMSIZE ItemSize;
    public ColorManager.ColorType ItemColorType;
    public Color ItemColor;

    public SpriteRenderer ItemSpriteRenderer;
    public Sprite[] ItemSprites;

    public bool giveTips;
    public bool reduceWaitTime;
    public bool reduceFurnaceTime;
    public bool reduceMortarTime;


    void Start()
    {
        // ItemColor is always rebuilt from the type here, so a color set in the inspector is
        // replaced.
        ItemColor = ColorManager.ColorTypeToColor(ItemColorType);
        if (ItemSpriteRenderer != null)
            ItemSpriteRenderer.color = ItemColor;

        // In the scene named "1", an attached tutorial is switched on at start for every type
        // except an empty bucket, which switches it on when first filled in UseItem.
        if (SceneManager.GetActiveScene().name == "1" && gameObject.GetComponent<TutorialCaller>() != null)
        {
            if (ItemType != ITEMTYPE.BucketEmpty)
                gameObject.GetComponent<TutorialCaller>().enabled = true;
        }
            
    }

    private void OnEnable()
    {
        // Plays on every enable, including the first, so a reactivated item pulses again.
        StartCoroutine(ItemPopUpAnimation());
    }

    public void UseItem()
    {
        StartCoroutine(ItemPopUpAnimation());
        WateringCanController wcc = GetComponent<WateringCanController>();
        switch (ItemType)
        {
            case ITEMTYPE.BucketEmpty:

                if (gameObject.GetComponent<TutorialCaller>() != null)
                {
                    gameObject.GetComponent<TutorialCaller>().enabled = true;
                }
                if (wcc != null)
                {
                    // Filling resets the uses to UsesMax. With UsesMax 3, the bucket stays full
                    // while uses leave 2 and 1, and it turns empty on the third use.
                    wcc.UsesLeft = wcc.UsesMax;
                }
                ItemSpriteRenderer.sprite = ItemSprites[1]; //Full Bucket
                ItemType = ITEMTYPE.BucketFull;
                break;
            case ITEMTYPE.BucketFull:
                if (wcc != null)
                {
                    wcc.UsesLeft--;
                    if (wcc.UsesLeft <= 0)
                    {
                        ItemSpriteRenderer.sprite = ItemSprites[0]; //Empty Bucket
                        ItemType = ITEMTYPE.BucketEmpty;
                    }
                }
                else
                {
                    // Without a WateringCanController, a full bucket empties after a single use.
                    ItemSpriteRenderer.sprite = ItemSprites[0]; //Empty Bucket
                    ItemType = ITEMTYPE.BucketEmpty;
                }

                break;
        }

    }
    public void UseItem(Color color1, Color color2)
    {
        StartCoroutine(ItemPopUpAnimation());
        // Only ItemColor changes and ItemColorType keeps its old value, unlike the overload below
        // that mixes color types.
        Color newcolor =  ColorCalculator.MixColorsRealistic(color1, color2);
        ItemSpriteRenderer.color = newcolor;
        ItemColor = newcolor;
    }
    public void UseItem(ColorManager.ColorType color1, ColorManager.ColorType color2)
    {
        StartCoroutine(ItemPopUpAnimation());
        ColorManager.ColorType newcolortype = ColorManager.MixColorTypes(color1, color2);
        ItemSpriteRenderer.color = ColorManager.ColorTypeToColor(newcolortype);
        ItemColorType = newcolortype;
        ItemColor = ColorManager.ColorTypeToColor(newcolortype);
    }
    public void HueItem(Color32 color, float value)
    {
        StartCoroutine(ItemPopUpAnimation());
        Color newcolor = ColorCalculator.ChangeColorHue(color, value);
        ItemSpriteRenderer.color = newcolor;
        ItemColor = newcolor;
    }

    IEnumerator ItemPopUpAnimation()
    {
        // Grows by 0.02 per step for ten steps, from 1 to 1.2 over about 0.1 s, then shrinks back
        // the same way.
        for (int i = 0; i < 10; i++)
        {
            gameObject.transform.localScale += Vector3.one * 0.02f;
            yield return new WaitForSeconds(0.01f);
        }
        for (int i = 0; i < 10; i++)
        {
            gameObject.transform.localScale -= Vector3.one * 0.02f;
            yield return new WaitForSeconds(0.01f);
        }
        // Snaps to exactly one, so the item ends at scale one even when pulses started by repeated
        // calls overlap.
        gameObject.transform.localScale = Vector3.one;
        yield return null;

    }
    /// <summary>
    /// Removes the collider first; OnTriggerEnter has cleared canBeDestroyed, so a second trigger
    /// before the removal cannot start the animation again. Then it tilts the item and moves it
    /// 0.25 toward the camera.
    /// </summary>
    IEnumerator GroundDestroyAnimation(ITEMTYPE DestroyItemType)
    {
        Destroy(gameObject.GetComponent<Collider>());
        gameObject.transform.Rotate(0, 0, -45f);
        gameObject.transform.position -= 0.25f * Vector3.forward;
        List<SpriteRenderer> Rends = new List<SpriteRenderer>();
        // Collects the renderer of each direct child for the blinking below.
        foreach(Transform t in gameObject.transform)
        {
            Rends.Add(t?.GetComponent<SpriteRenderer>());
        }
        SpriteRenderer Rend = gameObject.GetComponent<SpriteRenderer>();
        GamePlayManager gpm = FindObjectOfType<GamePlayManager>();
        GameObject Waste = null;
        switch (DestroyItemType)
        {
            case ITEMTYPE.FlaskEmpty:
                AudioManager.PlaySound(AudioManager.SOUNDTYPE.DestroyGlass);
                // The waste is spawned as a child so that it moves with the item until it is
                // detached below.
                Waste = Instantiate(gpm.GlassWaste, transform);
                break;
            case ITEMTYPE.Potion:
                AudioManager.PlaySound(AudioManager.SOUNDTYPE.DestroyGlass);
                Waste = Instantiate(gpm.GlassWaste, transform);
                // Waste is reassigned to the fluid piece, which is the one tinted here and then
                // rotated and detached below.
                Waste = Instantiate(gpm.FluidWaste, transform);
                Waste.GetComponent<SpriteRenderer>().color = ItemColor;
                break;
            case ITEMTYPE.Dust:
                AudioManager.PlaySound(AudioManager.SOUNDTYPE.DestroyDust);
                Waste = Instantiate(gpm.DustWaste, transform);
                Waste.GetComponent<SpriteRenderer>().color = ItemColor;
                break;
            case ITEMTYPE.Coal:
                AudioManager.PlaySound(AudioManager.SOUNDTYPE.DestroyDust);
                Waste = Instantiate(gpm.DustWaste, transform);
                // Coal uses the dust waste with a fixed dark grey instead of the item color.
                Waste.GetComponent<SpriteRenderer>().color = new Color(0.2f,0.2f,0.2f,1);
                break;
            case ITEMTYPE.Herb:
                AudioManager.PlaySound(AudioManager.SOUNDTYPE.DestroyFruit);
                Waste = Instantiate(gpm.FruitWaste, transform);
                Waste.GetComponent<SpriteRenderer>().color = ItemColor;
                break;
        }
        // Waste is set in every case that can start this coroutine, since OnTriggerEnter only
        // admits the five types handled above.
        Waste.transform.Rotate(0, 0, Random.Range(0, 360));
        // Three off-on cycles of 0.2 s each, followed by a 0.2 s pause, keep the item visible for
        // about 0.8 s.
        for(int blinking = 3; blinking > 0; blinking--)
        {
            foreach(SpriteRenderer r in Rends)
                r.enabled = false;
            yield return new WaitForSeconds(0.1f);
            foreach (SpriteRenderer r in Rends)
                r.enabled = true;
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.2f);

        // Detaching the waste first keeps it alive, because destroying the item also destroys its
        // children.
        Waste.transform.parent = null;

        Destroy(gameObject);
        yield return null;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (GameSettings.EnableGroundDestroyer)
        {
            if (ItemType == ITEMTYPE.FlaskEmpty || ItemType == ITEMTYPE.Potion || ItemType == ITEMTYPE.Dust || ItemType == ITEMTYPE.Herb || ItemType == ITEMTYPE.Coal)
            {
                if (other.gameObject.CompareTag("GroundDestroyer") && canBeDestroyed)
                {
                    canBeDestroyed = false;
                    StartCoroutine(GroundDestroyAnimation(ItemType));
                }
            }
        }
    }

    /// <summary>
    /// Starts true and is cleared when the ground-destroy run starts; nothing here sets it back.
    /// </summary>
    [HideInInspector]
    public bool canBeDestroyed = true;
}
