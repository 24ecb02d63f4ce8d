/*
 * Cycles an Image through sprites, fixed colours or colour-type colours, each turned on by its own
 * flag, stepping one entry per tick in a coroutine. Enabling the component restarts from the first
 * entries, and disabling it stops the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageAnimator : MonoBehaviour
{

    public Image image;

    public bool UseSprites = false;
    public Sprite[] Sprites;

    public bool UseColors = false;
    public Color[] Colors;

    public bool UseColorTypes = false;
    public ColorManager.ColorType[] ColorTypes;

    public float AnimationWaitTime = 2;

    // Current position in indexes
    private int currentSpriteIndex = 0;
    /// <summary>
    /// The Colors and ColorTypes branches share this index, so with both flags on it advances twice
    /// per tick and the ColorTypes colour is the one shown.
    /// </summary>
    private int currentColorIndex = 0;

    private void OnEnable()
    {
        // Stops any loop still running, so only one coroutine steps the image.
        StopAllCoroutines();

        currentSpriteIndex = 0;
        currentColorIndex = 0;

        if (image == null)
            image = gameObject.GetComponent<Image>();

        StartCoroutine(DoAnimation());
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private IEnumerator DoAnimation()
    {
        while (true)
        {
            if (UseSprites)
            {
                // Each enabled array must be non-empty, or this indexing throws.
                image.sprite = Sprites[currentSpriteIndex];
                currentSpriteIndex++;

                if (currentSpriteIndex >= Sprites.Length)
                    currentSpriteIndex = 0;
            }

            if (UseColors)
            {
                image.color = Colors[currentColorIndex];
                currentColorIndex++;
                if (currentColorIndex >= Colors.Length)
                    currentColorIndex = 0;
            }

            if (UseColorTypes)
            {
                image.color = ColorManager.ColorTypeToColor(ColorTypes[currentColorIndex]);
                currentColorIndex++;
                if (currentColorIndex >= ColorTypes.Length)
                    currentColorIndex = 0;
            }

            // A realtime wait keeps the same pace when Time.timeScale is 0 or changed.
            yield return new WaitForSecondsRealtime(AnimationWaitTime);
        }
    }
}
