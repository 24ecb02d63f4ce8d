/*
 * Unity component that turns a list of GameObjects on or off depending on whether the current
 * store platform appears in TargetPlatforms, with Invert flipping the outcome. The check runs in
 * Awake and again in every OnEnable, so the slaves are re-synced each time the component is
 * re-enabled.
 */
using UnityEngine;
using LorvaTec.General;

namespace LorvaTec.Platform
{
    /// <summary>
    /// A component to disable dependant things when a certain platform is not target
    /// e.g. steak-specific logo on PSN build would be disabled automatically using this script
    /// </summary>
    public class DependsOnTargetPlatforms : MonoBehaviour
    {
        public TargetStorePlatform[] TargetPlatforms;
        public GameObject[] Slaves;
        public bool Invert;

        public void Awake()
        {
            Log.DebugEnter(this, "Awake()");

            var isActive = IsTargetActive();
            // The != acts as XOR. Listed and not inverted gives true, listed and inverted gives
            // false, and unlisted and inverted gives true.
            SetSlavesActive(isActive != Invert);

            Log.DebugExit(this, "Awake()");
        }

        void OnEnable()
        {
            Log.DebugEnter(this, "OnEnable()");

            var isActive = IsTargetActive();
            SetSlavesActive(isActive != Invert);

            Log.DebugExit(this, "OnEnable()");
        }

        private void SetSlavesActive(bool active)
        {
            for (int i = 0; i < Slaves.Length; i++)
            {
                Slaves[i].SetActive(active);
            }
        }

        private bool IsTargetActive()
        {
            Log.DebugEnter(this, "IsTargetActive(" + BuildParameters.TargetStore + ")");

            var active = false;

            foreach (var platform in TargetPlatforms)
            {
                // There is no early exit. Any match sets the result, and an empty array leaves it
                // false.
                if (BuildParameters.TargetStore == platform) active = true;
            }

            Log.DebugEnter(this, "IsTargetActive() : " + active);
            return active;
        }
    }
}
