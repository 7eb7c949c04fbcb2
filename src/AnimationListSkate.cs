/*
 * Builds the skate's Spine controller from the skeleton, registers the idle, ride-left and
 * ride-right animations on track 0, and keeps track 0 as TrackMovement. The SpineAni fields are
 * filled only here, so Init must run before they are used.
 */
using UnityEngine;
using Spine.Unity;

public class AnimationListSkate : AnimationListBase
{
    public AnimationReferenceAsset IdleRef, RideLeftRef, RideRightRef;
    public SpineAni Idle, RideLeft, RideRight;
    public SkeletonAnimation skeleton;
    [HideInInspector]
    public SpineTrack TrackMovement;

    public override SpineAnimationsController Init()
    {
        actions = new SpineAnimationsController(skeleton);
        Idle = actions.AddRef(IdleRef, 0);
        RideLeft = actions.AddRef(RideLeftRef, 0);
        RideRight = actions.AddRef(RideRightRef, 0);
        TrackMovement = actions.GetTrack(0);
        return actions;
    }
}
