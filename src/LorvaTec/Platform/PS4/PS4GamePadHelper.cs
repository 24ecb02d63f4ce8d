using UnityEngine;

#if UNITY_PS4
        using UnityEngine.PS4;
#endif

namespace LorvaTec.Platform.PS4
{
    /// <summary>
    /// Performing unity workaround (the returned device indices are not correctly distributed)
    /// https://forum.unity3d.com/threads/ps4-controller-gamepad.563507/
    /// </summary>
    public static class PS4GamePadHelper
    {
        public static void Refresh(int index)
        {
#if UNITY_PS4
            // Call for every index now.
            PS4Input.LoggedInUserIndex(index);
#endif
        }

        public static int GetPS4DeviceId(int origDeviceId)
        {
#if UNITY_PS4
            // Call GamePadGetState and return the userId.
            return PS4Input.GamePadGetState(origDeviceId).userId;
#else
            return origDeviceId;
#endif
        }
    }
}
