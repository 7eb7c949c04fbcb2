// Stand-in for Unity's audio (AudioSource, AudioClip, AudioListener, AudioMixer): keeps the settings and counts
// play time, so isPlaying is true until the clip's length has passed (unless it loops); plays no sound.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public sealed class AudioClip : Object
    {
        [SerializeField] float m_Length = 1f;

        /// Seconds. A blank placeholder clip lasts 1 s; a builder gives another length through Create.
        public float length => m_Length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    public class AudioListener : Behaviour { }

    /// Audio runs on real time (Time.unscaledTime), not on the scaled game time, as in Unity.
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] float m_Pitch = 1f;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_Mute;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] float m_SpatialBlend;
        [SerializeField] float m_MinDistance = 1f;
        [SerializeField] float m_MaxDistance = 500f;
        [SerializeField] AudioRolloffMode m_RolloffMode = AudioRolloffMode.Logarithmic;

        // runtime only
        bool playing, paused;
        float startAt, pausedAt, oneShotsEnd;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = Mathf.Clamp(value, -3f, 3f); }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public float spatialBlend { get => m_SpatialBlend; set => m_SpatialBlend = Mathf.Clamp01(value); }
        public float minDistance { get => m_MinDistance; set => m_MinDistance = Mathf.Max(0f, value); }
        public float maxDistance { get => m_MaxDistance; set => m_MaxDistance = Mathf.Max(0.01f, value); }
        public AudioRolloffMode rolloffMode { get => m_RolloffMode; set => m_RolloffMode = value; }

        static float Now => Time.unscaledTime;
        float Duration(AudioClip c) => m_Pitch == 0f ? float.MaxValue : c.length / Mathf.Abs(m_Pitch);

        /// True from Play (or PlayDelayed, while it waits) until the clip has played out, or while a one-shot sounds.
        public bool isPlaying
        {
            get
            {
                if (Now < oneShotsEnd) return true;
                if (!playing || paused || m_Clip == null) return false;
                return m_Loop || Now < startAt + Duration(m_Clip);
            }
        }

        /// The play position in seconds within the clip.
        public float time
        {
            get
            {
                if (!playing || m_Clip == null || m_Clip.length <= 0f) return 0f;
                float pos = Mathf.Max(0f, (paused ? pausedAt : Now) - startAt) * Mathf.Abs(m_Pitch);
                return m_Loop ? pos % m_Clip.length : Mathf.Min(pos, m_Clip.length);
            }
        }

        bool CanPlay()
        {
            if (isActiveAndEnabled) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        public void Play() => PlayDelayed(0f);
        public void PlayDelayed(float delay)
        {
            if (m_Clip == null || !CanPlay()) return;
            playing = true;
            paused = false;
            startAt = Now + Mathf.Max(0f, delay);
        }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) { Debug.LogWarning("PlayOneShot was called with a null AudioClip."); return; }
            if (!CanPlay()) return;
            oneShotsEnd = Mathf.Max(oneShotsEnd, Now + Duration(clip));
        }
        public void Stop() { playing = false; paused = false; oneShotsEnd = 0f; }
        public void Pause() { if (playing && !paused) { paused = true; pausedAt = Now; } }
        public void UnPause() { if (paused) { paused = false; startAt += Now - pausedAt; } }

        void OnEnable() { if (m_PlayOnAwake && m_Clip != null) Play(); }
        void OnDisable() => Stop();
    }
}

namespace UnityEngine.Audio
{
    /// Keeps the values set on it by parameter name.
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
