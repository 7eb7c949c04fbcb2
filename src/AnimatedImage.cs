/*
 * Starts each RectTransform in objList pulsing in scale and colour, each after its own random
 * delay of 0 to 1 second, so the items animate out of step.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AnimatedImage : MonoBehaviour
{
    public RectTransform[] objList;
    public RectTransform bounds;


    private float maxDelay = 1.0f;
    private float minDelay = 0.0f;

    private void Start()
    {
        foreach(RectTransform _obj in objList)
        {
            // Every entry needs both a LerpScale and a LerpColor, and the two delays are drawn
            // separately.
            _obj.GetComponent<LerpScale>().StartLerp(UnityEngine.Random.Range(minDelay, maxDelay));
            _obj.GetComponent<LerpColor>().StartLerp(UnityEngine.Random.Range(minDelay, maxDelay));
        }
    }
}
