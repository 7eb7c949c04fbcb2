/*
 * Sizes the orthographic camera from the screen aspect and exposes its world width to enemies. It
 * fades a looping crowd sound in or out as the goal enters or leaves the view. Only one fade runs
 * at a time, because each fade first stops all coroutines on this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class FootballCamera : MonoBehaviour
{
    public static FootballCamera instance;
    public Camera cam;
    public AudioSource audio;

    float width;

    Vector3 startPos;

    const float SOUND_STEP = 0.01f;

    float halfWidth;
    public float minSize = 8f;
    public float maxSize = 10.5f;
    public float minAspect = 1.3f;
    public float maxAspect = 2f;

    bool soundPlayed;

    void Awake()
    {
        startPos = transform.position;
        // Starts quiet; the fades then change the volume by SOUND_STEP each frame.
        audio.volume = 0.05f;
        cam = GetComponent<Camera>();
        // Wider screens get a smaller size: an aspect of 1.3 gives 10.5, 2 gives 8 and 1.65 gives
        // 9.25, and values outside that range are clamped.
        float size = Mathf.Clamp(Remap((float)Screen.width / Screen.height, minAspect, maxAspect, maxSize, minSize), minSize, maxSize);
        cam.orthographicSize = size;
        // The full visible horizontal extent in world units, which is twice the size times the
        // aspect.
        width = size * 2 * cam.aspect;
        halfWidth = size * cam.aspect;
        instance = this;
    }

    public float GetCamWidth()
    {
        return width;
    }

    public float GetCamHalfWidth()
    {
        return halfWidth;
    }

    public void ReturnToStartPos()
	{
        transform.position = startPos;
    }

	void Update()
	{
		if (Goal.instance != null)
		{
            // soundPlayed makes each crossing act once; the goal coming within half a width of the
            // camera centre starts the loop.
            if (Goal.instance.transform.position.x - cam.transform.position.x <= halfWidth && !soundPlayed)
			{
                StopAllCoroutines();
                StartCoroutine(FadeAudioIn());
                audio.loop = true;
				audio.Play();
                soundPlayed = true;
			}
			else if(Goal.instance.transform.position.x - cam.transform.position.x > halfWidth && soundPlayed)
			{
                // Once the goal is out of view again, the sound fades to silence and the start is
                // re-armed.
                StopAllCoroutines();
                soundPlayed = false;
                StartCoroutine(FadeAudioOut());
            }
		}
	}

    IEnumerator FadeAudioIn()
	{
		// Rising 0.01 per frame, a fade from 0 takes about 100 frames to reach full volume.
		while(audio.volume < 1)
		{
            audio.volume += SOUND_STEP;
            yield return null;
		}
	}

    IEnumerator FadeAudioOut(float _endVolume = 0)
    {
        while (audio.volume > 0)
        {
            audio.volume -= SOUND_STEP;

            // Stopping at _endVolume lets FadeOutCrowdNoise lower the sound to a level instead of
            // silence.
            if(audio.volume <= _endVolume)
			{
                audio.volume = _endVolume;
                break;
            }

            yield return null;
        }
    }

    public void FadeInCrowdNoise()
    {
        StopAllCoroutines();
        StartCoroutine(FadeAudioIn());
    }

    public void FadeOutCrowdNoise(float _volume)
    {
        StopAllCoroutines();
        StartCoroutine(FadeAudioOut(_volume));
    }

    public float Remap(float value, float from1, float to1, float from2, float to2)
    {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }

}
