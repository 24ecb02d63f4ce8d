// Plain stand-ins for Unity's built-in components and assets (Camera, Renderer, SpriteRenderer,
// Sprite, Texture2D, ScriptableObject, Canvas, CanvasGroup, Rigidbody, colliders, Collision,
// ParticleSystem, AudioSource, AudioClip, Animator): plain values and recorded
// calls; no rendering, physics or sound. Not the real engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // ---------- camera and rendering ----------
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, orthographicSize = 5f;
        public bool orthographic;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

        /// <summary>The first active, enabled camera tagged "MainCamera", else the first active, enabled camera.</summary>
        public static Camera main { get { Camera[] all = allCameras; return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault(); } }
        public static Camera[] allCameras => Engine.FindObjects(typeof(Camera), false).Cast<Camera>().Where(c => c.enabled).ToArray();
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        Sprite() { }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
            => new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
        /// <summary>Host helper (not in Unity): a blank named sprite.</summary>
        public static Sprite Create(string name) => Create(new Texture2D(100, 100) { name = name }, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>Creates it and calls its Awake and OnEnable, as Unity does.</summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            foreach (string m in new[] { "Awake", "OnEnable" })
            {
                try { Engine.FindMethod(type, m, 0)?.Invoke(so, null); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
            return so;
        }
    }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public int sortingOrder;
    }

    public class CanvasGroup : Behaviour
    {
        float alphaValue = 1f;
        public float alpha { get { return alphaValue; } set { alphaValue = Mathf.Clamp01(value); } }
        public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
    }

    // ---------- physics: values and recorded calls only ----------
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
        FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic, freezeRotation;
        public RigidbodyConstraints constraints;
        public Vector3 inertiaTensor = Vector3.one;
        public Quaternion inertiaTensorRotation = Quaternion.identity;
        /// <summary>Host-facing (not in Unity): every force and torque added, and their sums.</summary>
        public List<Vector3> Forces = new List<Vector3>(), Torques = new List<Vector3>();
        public Vector3 TotalForce, TotalTorque;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion r) { transform.rotation = r; }
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { Forces.Add(force); TotalForce += force; }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { Torques.Add(torque); TotalTorque += torque; }
        public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddTorque(new Vector3(x, y, z), mode);
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>(true);
    }
    public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
    public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; }

    /// <summary>What OnCollisionX receives: the other object's side of the contact.</summary>
    public class Collision
    {
        public Collider collider { get; }
        public GameObject gameObject => collider?.gameObject;
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
        public Vector3 relativeVelocity { get; }
        public Vector3 impulse { get; }
        public Collision(Collider other, Vector3 impulse) { collider = other; this.impulse = impulse; relativeVelocity = impulse; }
    }

    // ---------- particles ----------
    public class ParticleSystem : Component
    {
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
        }
        /// <summary>Writes through to its system, as Unity's module structs do.</summary>
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxGradient startColor { get { return ps.startColor; } set { ps.startColor = value.color; } }
            public bool loop { get { return ps.loop; } set { ps.loop = value; } }
            public bool playOnAwake { get { return ps.playOnAwake; } set { ps.playOnAwake = value; } }
        }

        public Color startColor = Color.white;
        public bool enableEmission = true;
        public bool loop = true, playOnAwake = true;
        /// <summary>Host-facing (not in Unity): recorded calls "Play", "Stop", "Pause", "Emit n".</summary>
        public List<string> Calls = new List<string>();
        bool? playing;

        public MainModule main => new MainModule(this);
        /// <summary>Until Play/Stop/Pause is called: playing when playOnAwake and the object is active.</summary>
        public bool isPlaying => playing ?? (playOnAwake && gameObject.activeInHierarchy);
        public bool isPaused { get; private set; }
        public bool isStopped => !isPlaying && !isPaused;

        public void Play(bool withChildren = true) { Record("Play", withChildren); playing = true; isPaused = false; }
        public void Stop(bool withChildren = true) { Record("Stop", withChildren); playing = false; isPaused = false; }
        public void Pause(bool withChildren = true) { Record("Pause", withChildren); playing = false; isPaused = true; }
        public void Emit(int count) { Calls.Add("Emit " + count); }
        void Record(string call, bool withChildren)
        {
            Calls.Add(call);
            if (withChildren)
                foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
                    if (!ReferenceEquals(p, this)) { if (call == "Play") p.Play(false); else if (call == "Stop") p.Stop(false); else p.Pause(false); }
        }
    }

    // ---------- audio: state and recorded calls, no sound ----------
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        AudioClip() { }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        /// <summary>Host helper (not in Unity): a blank named clip of the given length in seconds.</summary>
        public static AudioClip Create(string name, float lengthSeconds = 1f) => Create(name, (int)Math.Round(lengthSeconds * 44100), 1, 44100, false);
    }

    public class AudioSource : Behaviour
    {
        float volumeValue = 1f;
        public float volume { get { return volumeValue; } set { volumeValue = Mathf.Clamp01(value); } }
        public float pitch = 1f, spatialBlend;
        public bool loop, mute, playOnAwake = true;
        public AudioClip clip;
        /// <summary>Host-facing (not in Unity): recorded calls "Play", "Stop", "Pause", "UnPause", "PlayOneShot clipname".</summary>
        public List<string> Calls = new List<string>();
        bool playing, paused;
        double startedAt;

        /// <summary>From Play until Stop/Pause, or until a non-looping clip's length has passed (simulated unscaled time).</summary>
        public bool isPlaying => playing && !paused && (loop || clip == null || clip.length <= 0f || Elapsed < clip.length);
        double Elapsed => (Engine.realtime - startedAt) * Math.Abs(pitch);
        public float time
        {
            get { return !playing || clip == null || clip.length <= 0f ? 0f : (float)(loop ? Elapsed % clip.length : Math.Min(Elapsed, clip.length)); }
            set { startedAt = Engine.realtime - value; }
        }
        public void Play() { Calls.Add("Play"); playing = true; paused = false; startedAt = Engine.realtime; }
        public void Stop() { Calls.Add("Stop"); playing = false; paused = false; }
        public void Pause() { Calls.Add("Pause"); paused = true; }
        public void UnPause() { Calls.Add("UnPause"); paused = false; }
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float volumeScale) { Calls.Add("PlayOneShot " + (c == null ? "null" : c.name)); }
    }

    // ---------- animation: parameters stored, calls recorded ----------
    public class Animator : Behaviour
    {
        public float speed = 1f;
        /// <summary>Host-facing (not in Unity): every SetTrigger name and every Play state name, in order.</summary>
        public List<string> Triggers = new List<string>(), PlayedStates = new List<string>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetTrigger(string name) => Triggers.Add(name);
        public void ResetTrigger(string name) { }
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => PlayedStates.Add(stateName);
    }
}
