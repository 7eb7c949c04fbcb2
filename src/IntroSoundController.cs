/*
 * Plays the assigned intro clip on the given audio source on request.
 */
using UnityEngine;

public class IntroSoundController : MonoBehaviour
{
    public AudioSource audioPlayer;
    public AudioClip intro;

    public void PlayIntroSound()
    {
        audioPlayer.clip = intro;
        audioPlayer.Play();
    }
} 
