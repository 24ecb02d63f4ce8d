using System.Collections;
using UnityEngine;

namespace LorvaTec.Platform
{
    /// <summary>
    /// Fades a full-screen CanvasGroup; hands itself to the PlatformManager, whose object it
    /// shares so it lives as long as the manager.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class ScreenFader : MonoBehaviour, IScreenFader
    {
        private CanvasGroup _group;

        void Start()
        {
            _group = GetComponent<CanvasGroup>();
            if (PlatformManager.Instance != null)
            {
                PlatformManager.Instance.ScreenFaderControl = this;
            }
        }

        /// <summary>
        /// Fade-in clears the screen (alpha 0), fade-out darkens it (alpha 1).
        /// </summary>
        public void StartFading(bool fadeIn, float time)
        {
            StopAllCoroutines();
            StartCoroutine(Fade(fadeIn ? 0f : 1f, time));
        }

        private IEnumerator Fade(float target, float time)
        {
            float start = _group.alpha;
            for (float t = 0f; t < time; t += Time.unscaledDeltaTime)
            {
                _group.alpha = Mathf.Lerp(start, target, t / time);
                yield return null;
            }
            _group.alpha = target;
        }
    }
}
