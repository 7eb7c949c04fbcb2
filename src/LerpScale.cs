/*
 * Animates this object's localScale in the mode held in lerpState. The modes pulse between a start
 * scale and a slightly larger end scale, pulse to a randomly varied end, ease toward a custom
 * target, or follow an AnimationCurve once or in a loop. Awake and OnEnable prepare the scales and
 * curve state for the mode already chosen, the Start and End methods switch modes at runtime, and
 * Update advances the active mode each frame. Most modes first wait until delayTimer reaches
 * delayTime, and OnDisable sets the scale back to one.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

public class LerpScale : MonoBehaviour
{
    /// <summary>
    /// endScale is startScale with scaleIncrease added on every axis, so a start of (1,1,1) with
    /// 0.05 gives (1.05,1.05,1.05).
    /// </summary>
    Vector3 endScale;
    Vector3 startScale = Vector3.one;

    public float scaleIncrease = 0.05f;

    public int lerpCount = 1;

    public float pulsateSpeed = 5;
    public float animationSpeed = 2;
    public float amplitude = 1;

    /// <summary>
    /// Restarting a cycle at just below zero starts the next ping-pong from almost exactly the
    /// start scale.
    /// </summary>
    private float defaultTimer = -0.01f;
    private float lerpDuration = 1.0f;
    private float lerpTimer = 0;
    private int lerpCounter = 0;
    /// <summary>
    /// One cycle spans two units of lerpTimer: growing over 0 to 1 and shrinking over 1 to 2.
    /// </summary>
    private const int pingPong = 2;

    public LerpState lerpState;

    public float delayTime;
    private float delayTimer;

    /// <summary>
    /// Makes onComplete fire at most once per ScaleToCurve run, since Update keeps running after
    /// the curve ends.
    /// </summary>
    bool isComplete = false;

    #region For ANIMATION CURVES //
    [Header("AnimationCurve variables for LerpState Scale To Curve")]
    public UnityEvent onComplete;
    /// <summary>
    /// The curve modes need this object to carry an AnimationCurvesPrefab component, from which the
    /// curve named by curve is picked.
    /// </summary>
    public GameObject animationCurvePrefab;
    public AnimationCurves curve;
    public AnimationCurve selectedCurve;
    private float animationTime;
    /// <summary>
    /// lastScale is the offset this script added to localScale on the previous frame. Removing it
    /// before adding the new offset keeps the underlying scale intact.
    /// </summary>
    private float lastScale, scaleVelocity, scale;
    #endregion

    // Custom scaling settings
    public Vector3 customStartScale, customEndScale;
    /// <summary>
    /// customSpeed is the smoothing time passed to SmoothDamp in CustomScale mode, and
    /// customVelocity carries that damping velocity from frame to frame.
    /// </summary>
    public float customSpeed = 0f;
    private Vector3 customVelocity;

    private void Awake()
    {
        // Captures the scale set in the scene as the base for the pulse modes.
        startScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);

        endScale = new Vector3(startScale.x + scaleIncrease, startScale.y + scaleIncrease, startScale.z + scaleIncrease);


        // CustomScale replaces the base with the inspector values and snaps to the start at once.
        if(lerpState == LerpState.CustomScale)
        {
            startScale = customStartScale;
            endScale = customEndScale;
            transform.localScale = startScale;
        }
        else if(lerpState == LerpState.ScaleToCurve)
        {
            // ScaleToCurve grows the object from nothing, so the scale and every curve accumulator
            // start at zero.
            selectedCurve = animationCurvePrefab.GetComponent<AnimationCurvesPrefab>().GetCurveByType(curve);
            startScale = Vector3.zero;
            transform.localScale = startScale;
            animationTime = 0.0f;
            lastScale = 0.0f;
            scaleVelocity = 0.0f;
            scale = 0.0f;

            delayTimer = 0f;
            isComplete = false;
        }
        else if (lerpState == LerpState.LoopToCurve)
        {
            // LoopToCurve keeps the current scale as the base and adds the curve offset on top of
            // it.
            selectedCurve = animationCurvePrefab.GetComponent<AnimationCurvesPrefab>().GetCurveByType(curve);
            startScale = transform.localScale;
            animationTime = 0.0f;
            lastScale = 0.0f;
            scaleVelocity = 0.0f;
            scale = 0.0f;
            delayTimer = 0f;
        }
    }

    /// <summary>
    /// Repeats the mode setup so that re-enabling the object restarts its animation. On first
    /// activation, Awake and then OnEnable both run this setup.
    /// </summary>
    void OnEnable()
    {
        if (lerpState == LerpState.CustomScale)
        {
            startScale = customStartScale;
            endScale = customEndScale;
            transform.localScale = startScale;
        }
        else if (lerpState == LerpState.ScaleToCurve)
        {
            selectedCurve = animationCurvePrefab.GetComponent<AnimationCurvesPrefab>().GetCurveByType(curve);
            startScale = Vector3.zero;
            transform.localScale = startScale;
            animationTime = 0.0f;
            lastScale = 0.0f;
            scaleVelocity = 0.0f;
            scale = 0.0f;
            delayTimer = 0f;
            isComplete = false;
        }
        else if (lerpState == LerpState.LoopToCurve)
        {
            selectedCurve = animationCurvePrefab.GetComponent<AnimationCurvesPrefab>().GetCurveByType(curve);
            startScale = transform.localScale;
            animationTime = 0.0f;
            lastScale = 0.0f;
            scaleVelocity = 0.0f;
            scale = 0.0f;
            delayTimer = 0f;
        }
    }

    private void OnDisable()
    {
        // Sets the scale to (1,1,1) no matter what start scale was captured.
        transform.localScale = Vector3.one;
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Switches to CustomScale toward _end after _delay. That mode eases from the current
    /// localScale, so _start is stored but not applied, and customVelocity carries over.
    /// </summary>
    public void StartCustomlerp(Vector3 _start, Vector3 _end, float _delay)
    {
        delayTime = _delay;
        delayTimer = 0;
        startScale = _start;
        endScale = _end;
        lerpState = LerpState.CustomScale;
    }

    /// <summary>
    /// This functions allows you to customize this class to your needs, allowing a lot of freedom without to many variables.
    /// 
    /// LERP STATES
    /// Lerp : Once called, scaling animation will be lerped until endless.
    /// Delay : Countdown before starts lerping. Must pass it to start lerping with Lerp state.
    /// Neutral : when called, lerping and delaying will be stopped immediately.
    /// 
    /// RANDOM SCALE STATES
    /// There are two ways how to lerp with this script : custom scale and random scale.
    /// RandomScale State is used to create a random scale effect when LerpScale variable says so.
    /// </summary>
    /// <param name="_lerpState"></param>
    /// <param name="_pulsateSpeed"></param>
    /// <param name="_pulsateCount"></param>
    /// <param name="_scaleIncrease"></param>
    /// <param name="_delay"></param>
    public void StartCustomLerp (LerpState _lerpState = LerpState.Lerp, float _pulsateSpeed = 5f, int _pulsateCount = 2, float _scaleIncrease = 0.05f, float _delay = 0)
    {
        // endScale is rebuilt from the stored startScale. lerpTimer and lerpCounter keep their
        // values, and a count of 0 means the pulse never ends.
        lerpState = _lerpState;
        pulsateSpeed = _pulsateSpeed;
        lerpCount = _pulsateCount;
        scaleIncrease = _scaleIncrease;
        endScale = new Vector3(startScale.x + scaleIncrease, startScale.y + scaleIncrease, startScale.z + scaleIncrease);
        delayTime = _delay;
        delayTimer = 0;
    }

    // Start lerping scale variable instantly
    public void StartLerp()
    {
        // delayTimer is not reset, so Lerp waits only for whatever remains of delayTime. When this
        // is reached from Delay, that wait has already passed.
        lerpTimer = defaultTimer;
        lerpState = LerpState.Lerp;
    }

    public void StartRandomScaleLerp()
    {
        // RandomScale ignores delayTime and starts pulsing on the next frame.
        lerpTimer = defaultTimer;
        lerpState = LerpState.RandomScale;
    }

    // Start delay first
    public void StartLerp(float _delay)
    {
        // The object stays hidden at zero scale until the delay passes, and then pulses from
        // startScale.
        transform.localScale = Vector3.zero;
        delayTime = _delay;
        delayTimer = 0;
        lerpTimer = defaultTimer;
        lerpState = LerpState.Delay;
    }
    // Stop lerping
    public void EndLerp()
    {
        // Leaves localScale where it ended and clears the cycle count so that the next start gets
        // its full lerpCount.
        lerpState = LerpState.Neutral;
        lerpCounter = 0;
        lerpTimer = defaultTimer;
    }

    // Update is called once per frame
    void Update()
    {
        switch (lerpState)
        {
            default:
                break;

            case LerpState.LoopToCurve:
                delayTimer += Time.deltaTime;
                if (delayTimer >= delayTime)
                {
                    // animationTime advances animationSpeed per second and is clamped to 0..1, so
                    // a speed of 2 runs one loop every 0.5 s.
                    animationTime += Time.deltaTime * animationSpeed;
                    animationTime = Mathf.Clamp01(animationTime);

                    float curveY = selectedCurve.Evaluate(animationTime);

                    // Removing the previous offset and adding the new one gives localScale equal
                    // to the base plus scale on every axis. For example, a base of 1 with a curve
                    // value of 0.3 and amplitude 1 settles at 1.3.
                    transform.localScale -= (Vector3.one * lastScale);

                    float desiredScale = curveY * amplitude;

                    // A 0.02 s SmoothDamp makes the offset trail the curve slightly and softens
                    // the jump when the loop wraps to time 0.
                    scale = Mathf.SmoothDamp(scale, desiredScale, ref scaleVelocity, 2.0f / 100.0f);

                    transform.localScale += Vector3.one * scale;
                    lastScale = scale;

                    if (animationTime >= 1)
                    {
                        animationTime = 0;
                    }
                }
                break;
            case LerpState.ScaleToCurve:
                delayTimer += Time.deltaTime;
                if (delayTimer >= delayTime)
                {
                    animationTime += Time.deltaTime * animationSpeed;
                    animationTime = Mathf.Clamp01(animationTime);

                    float curveY = selectedCurve.Evaluate(animationTime);

                    transform.localScale -= (Vector3.one * lastScale);

                    float desiredScale = curveY * amplitude;

                    scale = Mathf.SmoothDamp(scale, desiredScale, ref scaleVelocity, 2.0f / 100.0f);

                    transform.localScale += Vector3.one * scale;
                    lastScale = scale;

                    // At time 1 the clamp holds the curve at its last value while SmoothDamp keeps
                    // settling toward it.
                    if (animationTime >= 1 && onComplete != null && !isComplete)
                    {
                        isComplete = true;
                        onComplete.Invoke();
                    }
                }
                break;

            case LerpState.CustomScale:
                delayTimer += Time.deltaTime;

                if (delayTimer >= delayTime)
                {
                    // Vector3 equality in Unity is approximate, so this mode ends in Neutral once
                    // the scale is within a tiny distance of endScale.
                    transform.localScale = Vector3.SmoothDamp(transform.localScale, endScale, ref customVelocity, customSpeed);

                    if(transform.localScale == endScale)
                    {
                        EndLerp();
                    }
                }

                break;

            case LerpState.Delay:
                // After the delay it switches to Lerp, whose own delay check has already passed.
                delayTimer += Time.deltaTime;

                if (delayTimer >= delayTime)
                {
                    StartLerp();
                }

                break;

            // Here delayTime is the _delay given to StartCustomLerp.
            case LerpState.Lerp: // เพิ่มเก็บ delay เข้าไป
                delayTimer += Time.deltaTime;
                if (delayTimer >= delayTime)
                {                   
                    lerpTimer += Time.deltaTime * pulsateSpeed;
                    // At pulsateSpeed 5 the timer passes 2 after about 0.4 s, which counts one
                    // pulse.
                    if (lerpTimer > lerpDuration * pingPong)
                    {
                        lerpTimer = defaultTimer;
                        lerpCounter++;               
                    }

                    // A lerpCount of 0 pulses forever.
                    if (lerpCounter >= lerpCount && lerpCount != 0)
                    {
                        EndLerp();
                        break;
                    }

                    float scaleChange = Mathf.PingPong(lerpTimer, 1.0f);
                    transform.localScale = Vector3.Lerp(this.startScale, this.endScale, scaleChange);
                }
                break;

            case LerpState.RandomScale:
                lerpTimer += Time.deltaTime * pulsateSpeed;
                if (lerpTimer > lerpDuration * pingPong)
                {
                    lerpTimer = defaultTimer;

                    // Each cycle scales (start + increase) by a factor of 0.8 to 1.2. With 1 and
                    // 0.05 this gives 0.84 to 1.26, so the end can also be smaller than the start.
                    endScale = new Vector3(startScale.x + scaleIncrease, startScale.y + scaleIncrease, startScale.z + scaleIncrease) * (1f + UnityEngine.Random.Range(-0.2f, 0.2f));
                    lerpCounter++;
                }

                if (lerpCounter >= lerpCount && lerpCount != 0)
                {
                    EndLerp();
                    break;
                }

                float scaleChanger = Mathf.PingPong(lerpTimer, 1.0f);
                transform.localScale = Vector3.Lerp(this.startScale, this.endScale, scaleChanger);
                break;
        }



    }
}
