/*
 * Wraps four Spine animation references for run and jump in each direction. Init creates the
 * controller for the skeleton, registers each reference and keeps the returned handles in the
 * public fields.
 */
using Spine.Unity;
using UnityEngine;

public class GnomeAnimationsList : AnimationListBase
{
    public SkeletonAnimation skeletonAnimation;

    public AnimationReferenceAsset runLeftRef;
    public AnimationReferenceAsset runRightRef;
    public AnimationReferenceAsset jumpRightRef;
    public AnimationReferenceAsset jumpLeftRef;

    [HideInInspector] public SpineAni RunLeft;
    [HideInInspector] public SpineAni RunRight;
    [HideInInspector] public SpineAni JumpRight;
    [HideInInspector] public SpineAni JumpLeft;

    /// <summary>
    /// The handles stay unset until this runs.
    /// </summary>
    public override SpineAnimationsController Init()
    {
        actions = new SpineAnimationsController(skeletonAnimation);

        RunLeft = actions.AddRef(runLeftRef );
        RunRight = actions.AddRef(runRightRef);
        JumpRight = actions.AddRef(jumpRightRef);
        JumpLeft = actions.AddRef(jumpLeftRef );

        return actions;
    }
}
