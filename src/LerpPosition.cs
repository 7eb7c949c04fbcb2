/*
 * Swings obj's localPosition out to a random point inside bounds and back, and picks a new point
 * after each full swing. Update runs the mode held in lerpState. StartWithDelay parks the
 * component in Delay and then hands over to the mode in nextLerpState. StartRandomLerp starts the
 * random swing at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LerpPosition : MonoBehaviour
{
    /// <summary>
    /// Nothing here assigns startPos, so it keeps its default zero vector and every swing starts
    /// from the local origin.
    /// </summary>
    private Vector3 startPos;
    public Vector3 endPos;

    public RectTransform bounds;
    public RectTransform obj;

    public int lerpCount = 1;

    public float lerpSpeed = 5;

    private float defaultTimer = -0.01f;
    private float lerpDuration = 1.0f;
    private float lerpTimer = 0;
    private int lerpCounter = 0;

    private const int pingPong = 2;

    public LerpPositionState lerpState;

    private LerpPositionState nextLerpState;

    private float delayTime, delayTimer;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Update adds frame time to delayTimer, and once it reaches _delay it calls StartDelayedLerp,
    /// which only acts when nextLerpState is Random.
    /// </summary>
    public void StartWithDelay(float _delay, LerpPositionState _nextLerpState)
    {
        delayTime = _delay;
        delayTimer = 0;
        lerpState = LerpPositionState.Delay;
        nextLerpState = _nextLerpState;
    }


    // Start lerping _variable instantly
    public void StartRandomLerp()
    {
        // The target is centred on zero and spans half of bounds' size each way. For example, a
        // 400x200 bounds gives x in -200..200, y in -100..100 and z 0. lerpTimer and lerpCounter
        // are not reset here.
        endPos = new Vector3(Random.Range(-bounds.sizeDelta.x / 2.0f, bounds.sizeDelta.x / 2.0f), Random.Range(-bounds.sizeDelta.y / 2.0f, bounds.sizeDelta.y / 2.0f), 0);
        lerpState = LerpPositionState.Random;
    }

    private void StartDelayedLerp()
    {
        switch (nextLerpState)
        {
            case LerpPositionState.Random:
                StartRandomLerp();
                break;
        }

    }

    void Update()
    {
        switch (lerpState)
        {

            case LerpPositionState.Delay:

                delayTimer += Time.deltaTime;

                if (delayTimer >= delayTime)
                {
                    StartDelayedLerp();
                }
                break;

            case LerpPositionState.Random:
                lerpTimer += Time.deltaTime * lerpSpeed;
                // lerpTimer grows by lerpSpeed per second, so at speed 5 it passes 2 after about
                // 0.4 s, which ends one out-and-back cycle.
                if (lerpTimer > lerpDuration * pingPong)
                {
                    lerpTimer = defaultTimer;
                    lerpCounter++;
                    endPos = new Vector3(Random.Range(-bounds.sizeDelta.x / 2.0f, bounds.sizeDelta.x / 2.0f), Random.Range(-bounds.sizeDelta.y / 2.0f, bounds.sizeDelta.y / 2.0f), 0);
                }

                // A lerpCount of 0 never stops. Otherwise, after lerpCount cycles obj stays where
                // it is while the state remains Random.
                if (lerpCounter >= lerpCount && lerpCount != 0)
                {
                    break;
                }

                // PingPong maps a timer of 0, 1 and 2 to 0, 1 and 0, so the object reaches endPos
                // halfway through the cycle.
                float lerpDestination = Mathf.PingPong(lerpTimer, 1.0f);
                obj.localPosition = Vector3.Lerp(startPos, endPos, lerpDestination);


                break;
        }
    }



}
