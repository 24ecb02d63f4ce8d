using UnityEngine;

#if UNITY_PS4
using UnityEngine.PS4;
#endif

namespace LorvaTec.Platform.PS4
{
    public class IgnoreTouchpadMousePS4 : MonoBehaviour
    {
        void Start()
        {
#if UNITY_PS4 && !(LorvaTec_TARGET_PS4_SIEA || LorvaTec_TARGET_PS4_SIEE)
            if (PS4Input.MouseGetNumConnected() > 0)
            {
                PS4Input.MouseSetCapability(PS4Input.MouseGetNumConnected() - 1, PS4MouseCapabilityFlags.IgnoreMouse);
            }
#endif
        }
    }
}
