/*
 * Builds the treadmill's Spine controller from the skeleton, registers the idle, normal-run and
 * crazy-run animations on track 0, and keeps track 0 as TrackMovement for playback calls.
 */
using UnityEngine;
using Spine.Unity;

public class AnimationListTreadmill : AnimationListBase
{
    public AnimationReferenceAsset IdleRef, RunNormalRef, RunCrazyRef;
    public SpineAni Idle, RunNormal, RunCrazy;
    public SkeletonAnimation skeleton;
    [HideInInspector]
    public SpineTrack TrackMovement;

    public override SpineAnimationsController Init()
    {
        actions = new SpineAnimationsController(skeleton);
        Idle = actions.AddRef(IdleRef, 0);
        RunNormal = actions.AddRef(RunNormalRef, 0);
        RunCrazy = actions.AddRef(RunCrazyRef, 0);
        TrackMovement = actions.GetTrack(0);
        return actions;
    }
}
