// Plain stand-ins for Unity's built-in components and assets (Camera, Renderer, SpriteRenderer,
// Sprite, ScriptableObject, Canvas, CanvasGroup, Rigidbody, colliders, Collision,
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
        /// <summary>The first active, enabled camera tagged "MainCamera", else the first active, enabled camera.</summary>
        public static Camera main { get { Camera[] all = allCameras; return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault(); } }
        public static Camera[] allCameras => Engine.FindObjects(typeof(Camera), false).Cast<Camera>().Where(c => c.enabled).ToArray();
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class Sprite : Object
    {
        Sprite() { }
        /// <summary>Host helper (not in Unity): a blank named sprite.</summary>
        public static Sprite Create(string name) => new Sprite { name = name };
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

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        float alphaValue = 1f;
        public float alpha { get { return alphaValue; } set { alphaValue = Mathf.Clamp01(value); } }
    }

    // ---------- physics: values and recorded calls only ----------
    public enum ForceMode { Force = 0 }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity;
        public bool useGravity = true;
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
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { Torques.Add(torque); TotalTorque += torque; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;
    }
    public class BoxCollider : Collider { public Vector3 size = Vector3.one; }

    /// <summary>What OnCollisionX receives: the other object's side of the contact.</summary>
    public class Collision
    {
        public Collider collider { get; }
        public GameObject gameObject => collider?.gameObject;
        public Vector3 impulse { get; }
        public Collision(Collider other, Vector3 impulse) { collider = other; this.impulse = impulse; }
    }

    // ---------- particles: values only ----------
    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public bool enableEmission = true;

        public void Play(bool withChildren = true) { }
        public void Stop(bool withChildren = true) { }
    }

    // ---------- audio: state and recorded calls, no sound ----------
    public class AudioClip : Object
    {
        public float length { get; private set; }
        AudioClip() { }
        /// <summary>Host helper (not in Unity): a blank named clip of the given length in seconds.</summary>
        public static AudioClip Create(string name, float lengthSeconds = 1f) => new AudioClip { name = name, length = lengthSeconds };
    }

    public class AudioSource : Behaviour
    {
        float volumeValue = 1f;
        public float volume { get { return volumeValue; } set { volumeValue = Mathf.Clamp01(value); } }
        public bool loop, playOnAwake = true;
        public AudioClip clip;
        /// <summary>Host-facing (not in Unity): recorded calls "Play", "Stop", "PlayOneShot clipname".</summary>
        public List<string> Calls = new List<string>();
        bool playing;
        double startedAt;
        bool awoken;

        /// <summary>The first time the source is live in an active object it plays, when playOnAwake and a clip ask for it.</summary>
        internal void Awake()
        {
            if (awoken || Engine.suspend > 0 || !enabled || !gameObject.activeInHierarchy) return;
            awoken = true;
            if (playOnAwake && clip != null) Play();
        }

        /// <summary>From Play until Stop, or until a non-looping clip's length has passed (simulated unscaled time).</summary>
        public bool isPlaying => playing && (loop || clip == null || clip.length <= 0f || Engine.realtime - startedAt < clip.length);
        public void Play() { Calls.Add("Play"); playing = true; startedAt = Engine.realtime; }
        public void Stop() { Calls.Add("Stop"); playing = false; }
        public void PlayOneShot(AudioClip c, float volumeScale) { Calls.Add("PlayOneShot " + (c == null ? "null" : c.name)); }
    }

    // ---------- animation: calls recorded ----------
    public class Animator : Behaviour
    {
        /// <summary>Host-facing (not in Unity): every SetTrigger name, in order.</summary>
        public List<string> Triggers = new List<string>();

        public void SetTrigger(string name) => Triggers.Add(name);
    }
}
