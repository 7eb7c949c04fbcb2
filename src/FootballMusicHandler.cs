/*
 * Plays looping background music for the football game and fades its volume. Each fade first stops
 * running coroutines, so a fade-in and a fade-out never run at the same time.
 */
using System.Collections;
using UnityEngine;

public class FootballMusicHandler : MonoBehaviour
{
    public static FootballMusicHandler instance;

    public AudioSource musicSource;
    public AudioClip normalSoundtrack;
    public AudioClip intenseSoundtrack;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Picks the intense or normal clip and restarts playback looped.
    /// </summary>
    public void SetUp(bool _intense)
    {
        if (_intense)
            musicSource.clip = intenseSoundtrack;
        else
            musicSource.clip = normalSoundtrack;

        musicSource.loop = true;
        musicSource.Play();
    }

    public void StartFadeOut()
    {
        StopAllCoroutines();
        StartCoroutine(FadeAudioOut());
    }

    public void StartFadeIn()
    {
        StopAllCoroutines();
        StartCoroutine(FadeAudioIn());
    }

    IEnumerator FadeAudioIn()
    {
        // Adds 0.01 per frame, so a fade from 0 takes about 100 frames.
        while (musicSource.volume < 1)
        {
            musicSource.volume += 0.01f;
            yield return 0;
        }
    }

    IEnumerator FadeAudioOut()
    {
        while (musicSource.volume > 0)
        {
            musicSource.volume -= 0.01f;

            // Sets the volume to 0 exactly, which ends the loop.
            if (musicSource.volume <= 0)
            {
                musicSource.volume = 0;
                yield return null;
            }

            yield return 0;
        }
    }
}
