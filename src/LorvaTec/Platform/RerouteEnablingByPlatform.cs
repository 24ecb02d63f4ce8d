using UnityEngine;
using LorvaTec.General;

namespace LorvaTec.Platform
{
    /// <summary>
    /// A tiny script that switches on and off the target script once it runs on the target platform.
    /// Therefore, the script then gets activated or deactivated /once/. It will not be enabled afterwards again.
    /// Why? For performance reasons and to enable toggling of OnEnable functionality later on.
    /// This script counts as disabled/disabling then.
    /// </summary>
    public class RerouteEnablingByPlatform : MonoBehaviour
    {
        public TargetStorePlatform[] TargetPlatforms;
        public bool InvertPlatforms;
        public GameObject Target;

        /// <summary>
        /// Once the store matches, this object deactivates itself and hands enabling to Target, so
        /// it acts only once.
        /// </summary>
        void OnEnable()
        {
            if (IsTargetActive())
            {
                // Deactivating itself triggers OnDisable, which then also runs for the same store
                // match.
                gameObject.SetActive(false);
                Target.SetActive(true);
            }
        }

        /// <summary>
        /// Mirrors OnEnable; Target must be assigned or these calls throw when the store matches.
        /// </summary>
        void OnDisable()
        {
            if (IsTargetActive())
            {
                gameObject.SetActive(false);
                Target.SetActive(false);
            }
        }

        private bool IsTargetActive()
        {
            Log.DebugEnter(this, "IsTargetActive(" + BuildParameters.TargetStore + ")");
            var active = false;

            foreach (var platform in TargetPlatforms)
            {
                if (BuildParameters.TargetStore == platform) active = true;
            }

            // Inversion is applied after the scan, so an empty list with InvertPlatforms set
            // counts as a match.
            if (InvertPlatforms) active = !active;

            Log.DebugEnter(this, "IsTargetActive() : " + active);
            return active;
        }
    }
}
