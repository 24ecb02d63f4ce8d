/*
 * Maps the ColorType enum to actual colors and combines color types by fixed mixing rules. Awake
 * publishes the assigned ColorCollection asset in a static field, which ColorTypeToColor reads.
 * Lookups therefore work only after a ColorManager has run Awake. MixColorTypes is pure enum logic
 * and uses no colors.
 */
using UnityEngine;

public class ColorManager : MonoBehaviour
{
    public enum ColorType
    {
        None,       //0
        Red,        //1
        Yellow,     //2
        Blue,       //3
        Orange,     //4
        Green,      //5
        Purple,     //6
        Black,      //7
        White,      //8
        Gray,       //9
        Brown,      //10
        RandomRYB,  //11
        RandomRYBOGP,//12
        RandomAll   //13
    }

    public ColorCollection Colors;
    public static ColorCollection UsedColors;

    public void Awake()
    {
        UsedColors = Colors;
    }

    /// <summary>
    /// Fixed types index Colors by their enum value, so the asset's array must follow the enum
    /// order starting with None at 0. Random.Range excludes its upper bound: 1–3 picks Red to Blue,
    /// 1–6 adds Orange to Purple, and 1–8 adds Black and White, never Gray or Brown.
    /// </summary>
    public static Color ColorTypeToColor(ColorType type)
    {
        Color color = Color.white;

        switch (type)
        {
            default:
                color = UsedColors.Colors[(int)type];
                break;
            case ColorType.RandomRYB:
                color = UsedColors.Colors[Random.Range(1, 4)];
                break;
            case ColorType.RandomRYBOGP:
                color = UsedColors.Colors[Random.Range(1, 7)];
                break;
            case ColorType.RandomAll:
                color = UsedColors.Colors[Random.Range(1, 9)];
                break;
        }

        return color;
    }

    /// <summary>
    /// Only red with blue, red with yellow, and yellow with blue produce a secondary color. Any
    /// other distinct pair, such as Red with Green, gives Gray.
    /// </summary>
    public static ColorType MixColorTypes (ColorType color1, ColorType color2)
    {
        // default
        ColorType color = ColorType.Gray;

        // same colors
        if (color1 == color2)
        {
            color = color1;
        }
        else
        {
            // all the red cols
            if (color1 == ColorType.Red || color2 == ColorType.Red)
            {
                if (color1 == ColorType.Blue || color2 == ColorType.Blue)
                    color = ColorType.Purple;
                if (color1 == ColorType.Yellow || color2 == ColorType.Yellow)
                    color = ColorType.Orange;
            } 
            else // not red
            {
                if (color1 == ColorType.Yellow || color2 == ColorType.Yellow)
                {
                    if (color1 == ColorType.Blue || color2 == ColorType.Blue)
                        color = ColorType.Green;
                }
            }
        }

        return color;
    }

}
