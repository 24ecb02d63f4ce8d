/*
 * Converts colors between RGB and an RYB (red, yellow, blue) space so that mixing behaves like
 * paint rather than light. Both conversions follow the same steps: strip the shared gray part,
 * move color between channels, rescale the largest channel back to its pre-mix maximum, then add
 * the gray back. MixColorsRealistic averages two colors in RYB between the two conversions. The
 * remaining helpers pick between two colors or flag the largest RYB channel.
 */
using UnityEngine;

public class ColorCalculator : MonoBehaviour
{
    /// <summary>
    /// Traced for pure green (0,255,0): there is no gray to remove and no yellow from red plus
    /// green, so the leftover 255 green goes into both yellow and blue, giving (0,255,255). Pure
    /// yellow (255,255,0) becomes (0,255,0).
    /// </summary>
    public static Vector3 RGBtoRYB(Color32 rgb)
    {
        float redness = rgb.r;
        float greenness = rgb.g;
        float blueness = rgb.b;

        float ryb_red = redness;
        float rgb_green = greenness;
        float ryb_blue = blueness;

        //Color Removal from Color
        float blacknessToRemove = Mathf.Min(ryb_red, Mathf.Min(rgb_green, ryb_blue));

        ryb_red -= blacknessToRemove;
        rgb_green -= blacknessToRemove;
        ryb_blue -= blacknessToRemove;

        //Colored RYB = MaxTint - Blackness
        float MaxTintColor = Mathf.Max(ryb_red, Mathf.Max(rgb_green, ryb_blue));


        //Color Mixing
        float Yellowness = Mathf.Min(ryb_red, rgb_green);

        ryb_red -= Yellowness;
        rgb_green -= Yellowness;

        if (ryb_blue > 0.0f && rgb_green > 0.0f)
        {
            ryb_blue /= 2.0f;
            rgb_green /= 2.0f;
        }

        Yellowness += rgb_green;
        ryb_blue += rgb_green;


        //Output wird normalisiert
        float MaxTintNormal = Mathf.Max(ryb_red, Mathf.Max(Yellowness, ryb_blue));

        // Rescaling makes the largest channel equal MaxTintColor. After the gray is added back, no
        // channel exceeds the largest input channel, so the byte cast stays within 0 to 255.
        if (MaxTintNormal > 0.0f)
        {
            float n = MaxTintColor / MaxTintNormal;
            ryb_red *= n;
            Yellowness *= n;
            ryb_blue *= n;
        }

        //Add removed blackness back in
        ryb_red += blacknessToRemove;
        Yellowness += blacknessToRemove;
        ryb_blue += blacknessToRemove;

        // storing as int still has color errors
        ryb_red = Mathf.Floor(ryb_red);
        Yellowness = Mathf.Floor(Yellowness);
        ryb_blue = Mathf.Floor(ryb_blue);

        return new Vector3((byte)ryb_red, (byte)Yellowness, (byte)ryb_blue);
    }

    /// <summary>
    /// Inverse of RGBtoRYB: the overlap of yellow and blue becomes green, and leftover yellow is
    /// added to both red and green. So (0,255,255) returns to pure green (0,255,0). Alpha is always
    /// 255.
    /// </summary>
    public static Color32 RYBtoRGB(Vector3 ryb)
    {
        float redness = ryb.x;
        float yellowness = ryb.y;
        float blueness = ryb.z;

        float RGB_r = redness;
        float RYB_y = yellowness;
        float RGB_b = blueness;

        //Farbe die von den Zahlen übrig bleibt
        float blacknessToRemove = Mathf.Min(RGB_r, Mathf.Min(RYB_y, RGB_b));

        RGB_r -= blacknessToRemove;
        RYB_y -= blacknessToRemove;
        RGB_b -= blacknessToRemove;


        //Farbeinteilung
        float MaxTint = Mathf.Max(RGB_r, Mathf.Max(RYB_y, RGB_b));

        // Extract green from the yellow and blue channels
        float RGB_g = Mathf.Min(RYB_y, RGB_b);
        RYB_y -= RGB_g;
        RGB_b -= RGB_g;

        // Doubling here undoes the halving in RGBtoRYB when blue and green were both present.
        if (RGB_b > 0.0f && RGB_g > 0.0f)
        {
            RGB_b *= 2.0f;
            RGB_g *= 2.0f;
        }

        RGB_r += RYB_y;
        RGB_g += RYB_y;



        //normalisation
        float MaxTintNormal = Mathf.Max(RGB_r, Mathf.Max(RGB_g, RGB_b));

        if (MaxTintNormal > 0.0f)
        {
            float fNormal = MaxTint / MaxTintNormal;

            RGB_r *= fNormal;
            RGB_g *= fNormal;
            RGB_b *= fNormal;
        }

        //Add removed blackness back in
        RGB_r += blacknessToRemove;
        RGB_g += blacknessToRemove;
        RGB_b += blacknessToRemove;

        RGB_r = Mathf.Floor(RGB_r);
        RGB_g = Mathf.Floor(RGB_g);
        RGB_b = Mathf.Floor(RGB_b);

        return new Color32((byte)RGB_r, (byte)RGB_g, (byte)RGB_b, 255);
    }

    /// <summary>
    /// Red and blue average to (127.5,0,127.5) in RYB, which RYBtoRGB floors to (127,0,127). The
    /// alpha of the inputs is not carried into the result.
    /// </summary>
    public static Color32 MixColorsRealistic(Color32 color1, Color32 color2)
    {
        Color32 finalColor = color1;
        Vector3 tempVecColor1 = ColorCalculator.RGBtoRYB(color1);
        Vector3 tempVecColor2 = ColorCalculator.RGBtoRYB(color2);
        Vector3 tempVecFinalColor = (tempVecColor1 + tempVecColor2) / 2;
        finalColor = ColorCalculator.RYBtoRGB(tempVecFinalColor);
        return finalColor;
    }

    public static Color32 ChangeColorHue(Color32 color, float value)
    {
        return Color.black;
    }

    /// <summary>
    /// Returns color2 only when color1 is exactly white in RGB, whatever its alpha. Any other
    /// color1 is returned as is.
    /// </summary>
    public static Color32 CopyColor(Color32 color1, Color32 color2)
    {
        Color32 color = new Color32();

        // white means empty
        if (color1.r == 255 && color1.g == 255 && color1.b == 255)
        {
            color = color2;
        }
        else
        {
            color = color1;
        }

        return color;
    }

    /// <summary>
    /// Sets 1 on every component that equals the maximum, so ties mark several: (5,5,2) gives
    /// (1,1,0), and an all-equal color gives (1,1,1).
    /// </summary>
    public static Vector3 GetHighestRYBColorValueIndex(Vector3 color)
    {
        Vector3 result = new Vector3(0,0,0);

        if (color.x >= color.y && color.x >= color.z)
            result.x = 1;

        if (color.y >= color.x && color.y >= color.z)
            result.y = 1;

        if (color.z >= color.x && color.z >= color.y)
            result.z = 1;

        return result;
    }
}
