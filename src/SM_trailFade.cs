/*
 * Fades a trail's tint alpha in, holds it, then fades it out, all driven by the time elapsed since
 * the effect started.
 */
using UnityEngine;

public class SM_trailFade : BaseRecycleAbleEffect
{
    public float FadeInTime = 0.1f;
    public float StayTime = 1f;
    public float FadeOutTime = 0.7f;
    public TrailRenderer ThisTrail;

    float mTimeElapsed;
    float mTimeElapsedLast;
    float mPercent;

    protected override void doEffect()
    {
        base.doEffect();

        ThisTrail.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 1));

        // The clamp means the division here and in Update never divides by zero.
        if (FadeInTime < 0.01f)
        {
            FadeInTime = 0.01f;
        }

        mPercent = mTimeElapsed / FadeInTime;
    }

    void Update()
    {
        mTimeElapsed += Time.deltaTime;

        if (mTimeElapsed <= FadeInTime)
        {
            mPercent = mTimeElapsed / FadeInTime;
            ThisTrail.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, mPercent));
        }

        if (mTimeElapsed > FadeInTime && mTimeElapsed < FadeInTime + StayTime)
        {
            ThisTrail.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 1));
        }

        // With the defaults, the trail fades in over 0–0.1 s, holds until 1.1 s and fades out
        // over 0.7 s to zero. After that no branch runs, so the zero alpha stays.
        if (mTimeElapsed >= (FadeInTime + StayTime) && mTimeElapsedLast < FadeOutTime)
        {
            // A separate counter measures time within the fade-out phase only.
            mTimeElapsedLast += Time.deltaTime;
            mPercent = Mathf.Max(0, 1 - (mTimeElapsedLast / FadeOutTime));
            ThisTrail.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, mPercent));
        }
    }

    public override void reset()
    {
        mTimeElapsed = 0;
        mTimeElapsedLast = 0;
        mPercent = 0;
    }
}
