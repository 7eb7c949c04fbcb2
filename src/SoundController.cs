/*
 * Plays game audio. Sounds enum values index the sounds array, and each entry's clip is picked at
 * random. Plain one-shots go through the shared source at a random pitch of ±5%. Spatial, delayed,
 * custom-pitch and looping sounds each create a prefab object at (x, 2.2, -6), and SoundSource
 * removes it after playback. Loops are tracked by enum name in loopingSounds so StopLoopSound can
 * find and destroy them.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CustomAudioSource
{
    public AudioSource src;
    public string identifier;
    public GameObject gameObject;
}

public class SoundController : MonoBehaviour
{
    public static SoundController instance;

    public AudioSource source;
    public GameObject prefabSound;

    public Sound[] sounds;

    public List<CustomAudioSource> loopingSounds;

    void Awake()
    {
        // Other scripts reach the controller through this static.
        instance = this;
        loopingSounds = new List<CustomAudioSource>();
    }

    public void StopLoopSound(Sounds sound)
    {
        string soundString = sound.ToString();

        CustomAudioSource sourceToStop = null;

        // Removes only the first match. The break leaves the foreach before the next step, because
        // continuing after changing the list would throw.
        foreach(CustomAudioSource source in loopingSounds)
        {
            if(source.identifier == soundString)
            {
                loopingSounds.Remove(source);
                sourceToStop = source;
                break;
            }
        }

        if(sourceToStop != null)
        {
            Destroy(sourceToStop.src.gameObject);
            Destroy(sourceToStop.gameObject);
        }
    }

    public AudioSource PlayLoopSound(Sounds sound, bool isSpatial = false, float positionX = 0.0f, float _volume = 1.0f)
    {
        AudioClip clip = sounds[(int)sound].clips[UnityEngine.Random.Range(0, sounds[(int)sound].clips.Length)];

        AudioSource source = Instantiate(prefabSound, new Vector3(positionX, 2.2f, -6.0f), Quaternion.identity).GetComponent<AudioSource>();
        // The SoundSource is disabled so its Update never destroys the looping object; only
        // StopLoopSound removes it.
        source.gameObject.GetComponent<SoundSource>().enabled = false;

        source.pitch = Random.Range(0.95f, 1.05f);

        source.clip = clip;
        source.Play();
        source.loop = true;
        source.volume = _volume;

        CustomAudioSource loopingSound = new CustomAudioSource();
        loopingSound.src = source;
        loopingSound.identifier = sound.ToString();
        loopingSounds.Add(loopingSound);

        return source;
    }

    public AudioSource PlaySound(AudioClip clip, bool isSpatial = false, float positionX = 0.0f)
    {
        // Pitch is a setting on the shared source, so this also changes one-shots still playing on
        // it.
        source.pitch = Random.Range(0.95f, 1.05f);
        source.PlayOneShot(clip);

        return source;
    }

    public AudioSource PlaySound(AudioClip[] clip, bool isSpatial = false, float positionX = 0.0f)
    {
        source.pitch = Random.Range(0.95f, 1.05f);
        source.PlayOneShot(clip[UnityEngine.Random.Range(0, clip.Length)]);

        return source;
    }

    public void PlaySoundCustomPitch(AudioClip clip, float _customPitch, float delay = 0.0f, float positionX = 0.0f)
    {
        AudioSource source = Instantiate(prefabSound, new Vector3(positionX, 2.2f, -6.0f), Quaternion.identity).GetComponent<AudioSource>();

        source.pitch = _customPitch;
        source.clip = clip;

        // A delayed sound leaves canDestroy false. SoundSource sets it itself once playback
        // begins, so the object survives the wait.
        if (delay > 0.0f)
        {
            source.PlayDelayed(delay);
        }
        else
        {
            source.Play();
            source.GetComponent<SoundSource>().canDestroy = true;
        }
    }

    /// <summary>
    /// Always uses the first clip of the entry, through the shared source.
    /// </summary>
    public void PlaySoundCustomPitch(Sounds sound, float _customPitch)
    {
        AudioClip clip = sounds[(int)sound].clips[0];

        source.pitch = _customPitch;
        source.PlayOneShot(clip, 1.0f);
    }

    public AudioSource PlaySound(Sounds sound, float volume = 1.0f, bool isSpatial = false, float positionX = 0.0f, float delay = 0.0f)
    {
        // Spatial sounds get their own object. The volume argument is applied only on the
        // shared-source path below.
        if (isSpatial)
        {
            AudioSource source = Instantiate(prefabSound, new Vector3(positionX, 2.2f, -6.0f), Quaternion.identity).GetComponent<AudioSource>();

            source.pitch = Random.Range(0.95f, 1.05f);
            source.clip = sounds[(int)sound].clips[UnityEngine.Random.Range(0, sounds[(int)sound].clips.Length)];
            if (delay > 0.0f)
            {
                source.PlayDelayed(delay);
            }
            else
            {
                source.Play();
                source.GetComponent<SoundSource>().canDestroy = true;
            }

            return source;
        }

        source.pitch = Random.Range(0.95f, 1.05f);
        source.PlayOneShot(sounds[(int)sound].clips[UnityEngine.Random.Range(0, sounds[(int)sound].clips.Length)], volume);
        return source;
    }
}
