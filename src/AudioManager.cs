using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds and music; one per scene. Sound effects play on SoundSource at the
/// saved sound volume, music on MusicSource at the saved music volume.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public enum SOUNDTYPE
    {
        // Items and stations
        HoldItem,
        LayDownItem,
        HoldBottle,
        LayDownBottle,
        Bottle,
        SpawnItem,
        Well,
        Plant,
        MortarAndPestle,
        Furnace,
        CandyMaker,
        ColorInverterStart,
        DustTank,
        StartBrewing,
        Chest,
        Trash,
        DestroyGlass,
        DestroyDust,
        DestroyFruit,

        // Customers
        BellRing,
        Wish,
        Coin1,
        Coin2,
        Coin3,
        CustomerHappy1,
        CustomerHappy2,
        Fail,
        CandyEaten,

        // Enemies
        Ghost,
        SpawnThief,
        StealThief,
        DespawnThief,
        SlimeSpawn,
        SlimeEnter,
        SlimeExit,
        SlimeDespawn,

        // Day timer
        TimerBeep,
        TimerEnd
    }

    // One clip per sound type, in the order of SOUNDTYPE.
    public AudioClip[] SoundClips;
    public AudioSource SoundSource;
    public AudioSource MusicSource;

    // While set, every frame applies the saved volumes; GamePlayManager clears it to fade the
    // music out.
    public bool UpdateVolume = true;

    public float MusicVolume
    {
        get { return MusicSource.volume; }
        set { MusicSource.volume = value; }
    }

    private static AudioManager instance;
    // Looping sounds by name, each on its own child source.
    private Dictionary<string, AudioSource> loopingSources = new Dictionary<string, AudioSource>();

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        if (UpdateVolume)
        {
            MusicSource.volume = SaveFileManager.GetFloatAtIndex(SaveFileConstants.SAVECONSTS.SETTINGS_VOLUME_MUSIC);
            SoundSource.volume = SaveFileManager.GetFloatAtIndex(SaveFileConstants.SAVECONSTS.SETTINGS_VOLUME_SOUND);
        }
    }

    /// <summary>
    /// Plays the clip of type once, at volume times the sound volume. A looping sound plays on a
    /// child named name until StopSound(name); a one-shot ignores name.
    /// </summary>
    public static void PlaySound(SOUNDTYPE type, bool loop = false, string name = "", float volume = 1f)
    {
        AudioClip clip = instance.SoundClips[(int)type];
        if (loop)
        {
            StopSound(name);
            GameObject child = new GameObject(name);
            child.transform.parent = instance.transform;
            AudioSource source = child.AddComponent<AudioSource>();
            source.clip = clip;
            source.loop = true;
            source.volume = volume * instance.SoundSource.volume;
            source.Play();
            instance.loopingSources[name] = source;
        }
        else
        {
            instance.SoundSource.PlayOneShot(clip, volume);
        }
    }

    /// <summary>
    /// Stops and removes the looping sound of that name; no such sound, nothing happens.
    /// </summary>
    public static void StopSound(string name)
    {
        AudioSource source;
        if (instance.loopingSources.TryGetValue(name, out source))
        {
            source.Stop();
            Destroy(source.gameObject);
            instance.loopingSources.Remove(name);
        }
    }
}
