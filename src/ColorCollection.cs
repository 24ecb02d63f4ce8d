/*
 * Asset holding the color list that ColorManager indexes by ColorType.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ColorCollection", menuName = "ScriptableObjects/ColorCollection")]
public class ColorCollection : ScriptableObject
{
    public Color[] Colors;
}
