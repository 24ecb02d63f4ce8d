/*
 * Keeps a single persistent manager across scene loads and changes scenes either at once or behind
 * a timed screen fade. Awake keeps the first instance and destroys any later copy. LoadScene
 * ignores calls while a faded change is running. The fade path runs as a coroutine that sets
 * IsLoading, fades out, loads the scene, fades back in through the IScreenFader, and then clears
 * the flag. FadeScreen is public as well, and it only logs an error when no fader is assigned.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LorvaTec.PotionPartyCustom;
using LorvaTec.General;

namespace LorvaTec.Platform
{
    /// <summary>
    /// Management tool for scene loading
    /// </summary>
    public class PlatformManager : MonoBehaviour
    {
        /// <summary>
        /// Total seconds of a faded scene change, split by ChangeSceneWithFade into a 50/25/25
        /// schedule.
        /// </summary>
        public const float DEFAULT_TOTAL_FADE_TIME = 2f;

        public static PlatformManager Instance { get; protected set; }

        public bool IsInitialized { get; protected set; }
        public bool IsLoading { get; protected set; }

        public IScreenFader ScreenFaderControl;

        protected virtual void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                // Keeping this GameObject alive is what lets the fade coroutine, which runs on
                // Instance, continue after SceneManager.LoadScene replaces the scene.
                DontDestroyOnLoad(this.gameObject);
            }
            else if (Instance != this)
            {
                Destroy(this.gameObject);
            }
        }

        public virtual void LoadScene(int sceneIndex, bool withFade)
        {
            // Only the fade coroutine sets IsLoading, so this guard blocks new loads only during a
            // faded change.
            if (IsLoading) return;

            Log.InfoEnter(this, "LoadScene(" + sceneIndex + ", fade=" + withFade + ")");
            if (withFade)
            {
                // fancy screen fader :)
                Instance.StartCoroutine(ChangeSceneWithFade(sceneIndex, DEFAULT_TOTAL_FADE_TIME));
            }
            else
            {
                // straight and simple
                SceneManager.LoadScene(sceneIndex);
            }
            Log.InfoExit(this, "LoadScene(" + sceneIndex + ", fade=" + withFade + ")");
        }

        /// <summary>
        /// Use this to start the screen's fade-in or fade-out time
        /// </summary>
        /// <param name="fadeIn">True, if the effect shall be fade-in. False for fade-out.</param>
        /// <param name="time">The total time for the fading animation</param>
        public void FadeScreen(bool fadeIn, float time)
        {
            Log.InfoEnter(this, "FadeScreen(fadeIn: " + fadeIn + ", time: " + time + ")");
            if (Instance == null || ScreenFaderControl == null)
            {
                Log.Error(this, "Could not fade screen, instance or fader mising");
                return;
            }
            ScreenFaderControl.StartFading(fadeIn, time);
            Log.InfoExit(this, "FadeScreen()");
        }

        /// <summary>
        /// Smoothly fades everything black, switches the scene and unfades again.
        /// </summary>
        private IEnumerator ChangeSceneWithFade(int sceneIndex, float totalFadeTime)
        {
            Log.DebugEnter(this, "ChangeSceneWithFade(" + sceneIndex + ", fadeTime=" + totalFadeTime + ")");
            IsLoading = true;

            // With the default 2 s, the fade-out lasts 0.5 s, the scene loads at 1 s, the fade-in
            // starts at 1.5 s and runs 0.5 s, and IsLoading clears at 2 s.
            FadeScreen(false, totalFadeTime * .25f);

            yield return new WaitForSeconds(totalFadeTime * .5f);
            Debug.Log("PlatformManager - Fading - fade out complete");
            SceneManager.LoadScene(sceneIndex);

            yield return new WaitForSeconds(totalFadeTime * .25f);
            Debug.Log("PlatformManager - Fading - load scene complete");
            FadeScreen(true, totalFadeTime * .25f);

            yield return new WaitForSeconds(totalFadeTime * .25f);

            IsLoading = false;
            Log.DebugExit(this, "ChangeSceneWithFade()");
        }
    }
}
