// Plain stand-in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects), not the real package.
// The effects render nothing: they are components that are enabled or disabled, and Bloom keeps its intensity.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BloomOptimized : MonoBehaviour
    {
        public float intensity = 0.75f;
    }

    public class Antialiasing : MonoBehaviour
    {
    }

    public class ContrastEnhance : MonoBehaviour
    {
    }

    public class VignetteAndChromaticAberration : MonoBehaviour
    {
    }
}
