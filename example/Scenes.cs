// The scenes in build order, as the host registers them: MainMenu (0), Loading (1), stages "1".."12".
using LorvaTec.Platform;
using LorvaTec.Platform.Achievements;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Registers fourteen scenes. The menu and loading scenes take indices 0 and 1. The loop
        /// maps stage n to index n + 1 under the name n, so stage 1 becomes index 2 "1" and stage
        /// 12 becomes index 13 "12".
        /// </summary>
        public static void Register()
        {
            EngineHost.RegisterScene(0, "MainMenu", MainMenu);
            EngineHost.RegisterScene(1, "Loading", Loading);
            for (int stage = 1; stage <= 12; stage++)
            {
                // All twelve stages share the same Stage builder, so the index and name are the
                // only per-stage differences set here.
                EngineHost.RegisterScene(stage + 1, stage.ToString(), Stage);
            }
        }

        private static void Loading()
        {
            // The loading scene holds a single object whose only component is
            // LoadingScreenManager.
            Build.Obj("LoadingScreen").AddComponent<LoadingScreenManager>();
        }

        /// <summary>
        /// The objects every scene holds: the persistent platform manager with its fader and
        /// achievements, the camera with its effects, colours and sounds.
        /// </summary>
        private static Camera Common(out AudioManager audio)
        {
            // Each scene gets a fresh PlatformManager object, so anything built here exists once
            // per scene.
            GameObject platform = Build.Obj("PlatformManager");
            platform.AddComponent<PlatformManager>();
            platform.AddComponent<ScreenFader>();
            // The CanvasGroup fetched here is expected to be on the object after the components
            // above are added. Alpha 0 makes the group fully transparent at start.
            platform.GetComponent<CanvasGroup>().alpha = 0;
            platform.AddComponent<LorvaTec.Platform.Achievements.AchievementManager>();

            // Build.Obj is given a tag here ("MainCamera") instead of a position. The camera is
            // then raised to y = 10 above the scene's x/z plane.
            GameObject cam = Build.Obj("Main Camera", null, "MainCamera");
            cam.transform.position = new Vector3(0, 10, 0);
            cam.AddComponent<Camera>();
            cam.AddComponent<Antialiasing>();
            cam.AddComponent<BloomOptimized>();
            cam.AddComponent<ContrastEnhance>();
            cam.AddComponent<VignetteAndChromaticAberration>();

            ColorCollection colors = ScriptableObject.CreateInstance<ColorCollection>();
            // Eleven colours go to the ColorManager in this fixed order; white appears both first
            // and ninth.
            colors.Colors = new[] { Color.white, Color.red, Color.yellow, Color.blue, new Color(1f, 0.5f, 0f), Color.green,
                new Color(0.5f, 0f, 0.5f), Color.black, Color.white, Color.gray, new Color(0.45f, 0.3f, 0.15f) };
            Build.Obj("ColorManager").AddComponent<ColorManager>().Colors = colors;

            GameObject sound = Build.Obj("AudioManager");
            audio = sound.AddComponent<AudioManager>();
            // Enum.GetNames returns the SOUNDTYPE names in order of their values. SoundClips[i]
            // therefore pairs with the i-th value, and a new enum member gets its own clip without
            // changes here.
            string[] names = System.Enum.GetNames(typeof(AudioManager.SOUNDTYPE));
            audio.SoundClips = new AudioClip[names.Length];
            for (int i = 0; i < names.Length; i++) audio.SoundClips[i] = AudioClip.Create(names[i]);
            audio.SoundSource = sound.AddComponent<AudioSource>();
            audio.MusicSource = Build.Obj("Music", sound.transform).AddComponent<AudioSource>();
            // The music source lives on a child of the AudioManager object. It loops and starts on
            // wake, so the scene's music plays with no explicit Play call.
            audio.MusicSource.clip = AudioClip.Create("Music", 120f);
            audio.MusicSource.loop = true;
            audio.MusicSource.playOnAwake = true;
            // Returns the Camera added above; the caller also receives the AudioManager through
            // the out parameter.
            return cam.GetComponent<Camera>();
        }
    }
}
