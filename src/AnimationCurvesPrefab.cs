/*
 * Returns the inspector curve whose array index equals the AnimationCurves value, so both orders
 * must match.
 */
using UnityEngine;

public class AnimationCurvesPrefab : MonoBehaviour
{
    public AnimationCurve[] animationCurves;

    public AnimationCurve GetCurveByType(AnimationCurves _type)
    {
        return animationCurves[(int)_type];
    }
}
