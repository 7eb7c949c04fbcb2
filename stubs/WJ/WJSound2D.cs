// Stand-in for the maker's 2D sound player WJSound2D: plays clips through AudioSources on one object and hands out ids.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

public class WJSound2D : MonoBehaviour
{
    /// One effect started by PlayEffect: its id and the AudioSource that plays it.
    public class Effect
    {
        public int Id;
        public AudioSource Source;
        internal bool paused;
    }

    static WJSound2D instance;
    static int lastId;
    static readonly Dictionary<int, Effect> effects = new Dictionary<int, Effect>();
    AudioSource music, oneShot;

    static WJSound2D() { Engine.Resetting += () => { effects.Clear(); lastId = 0; instance = null; }; }

    void Awake() { if (instance == null) instance = this; }

    /// The WJSound2D of the scene, else a hidden one kept across scenes.
    static WJSound2D Host
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject("WJSound2D");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<WJSound2D>();
            }
            return instance;
        }
    }

    AudioSource MusicSource => music != null ? music : music = gameObject.AddComponent<AudioSource>();
    AudioSource OneShotSource => oneShot != null ? oneShot : oneShot = gameObject.AddComponent<AudioSource>();

    /// Plays a clip from Resources by name.
    public static int PlayEffect(string clipName) => PlayEffect(Resources.Load<AudioClip>(clipName), false, 1f, 0f);

    /// Returns the new effect's id, or -1 without a clip.
    public static int PlayEffect(AudioClip clip, bool loop, float volume, float delay)
    {
        if (clip == null) return -1;
        // Effects that have ended give their AudioSource back.
        foreach (var done in effects.Values.Where(e => e.Source == null || (!e.Source.isPlaying && !e.paused)).ToList())
        {
            if (done.Source != null) Destroy(done.Source);
            effects.Remove(done.Id);
        }
        var source = Host.gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        source.volume = volume;
        source.PlayDelayed(delay);
        var effect = new Effect { Id = ++lastId, Source = source };
        effects[effect.Id] = effect;
        return effect.Id;
    }

    public static void PlayEffectOneShot(AudioClip clip, float volume) => Host.OneShotSource.PlayOneShot(clip, volume);

    public static Effect FindEffect(int id) => effects.TryGetValue(id, out var e) && e.Source != null ? e : null;
    public static bool IsPlaying(int id) => FindEffect(id)?.Source.isPlaying ?? false;
    public static void StopEffect(int id)
    {
        var e = FindEffect(id);
        if (e == null) return;
        e.paused = false;
        e.Source.Stop();
    }
    public static void PauseEffect(int id)
    {
        var e = FindEffect(id);
        if (e == null || !e.Source.isPlaying) return;
        e.paused = true;
        e.Source.Pause();
    }
    public static void ResumeEffect(int id)
    {
        var e = FindEffect(id);
        if (e == null || !e.paused) return;
        e.paused = false;
        e.Source.UnPause();
    }

    /// Loops a clip from Resources by name on the music source.
    public static void PlayBackgroundMusic(string clipName, float volume, int flag)
    {
        var source = Host.MusicSource;
        source.clip = Resources.Load<AudioClip>(clipName);
        source.loop = true;
        source.volume = volume;
        source.Play();
    }
    public static void StopBackgroundMusic()
    {
        if (instance != null && instance.music != null) instance.music.Stop();
    }
}
