/*
 * Builds the toilet's Spine controller from the skeleton and registers the idle, open, open-idle,
 * close and close-idle animations, all on track 0, which is kept as TrackMovement. The controller
 * is stored in the inherited actions field and also returned.
 */
using UnityEngine;
using Spine.Unity;

public class AnimationListToilet : AnimationListBase
{
    public AnimationReferenceAsset IdleRef, OpenRef, OpenIdleRef, CloseRef, CloseIdleRef;
    public SpineAni Idle, Open, OpenIdle, Close, CloseIdle;
    public SkeletonAnimation skeleton;
    [HideInInspector]
    public SpineTrack TrackMovement;

    public override SpineAnimationsController Init()
    {
        actions = new SpineAnimationsController(skeleton);
        Idle = actions.AddRef(IdleRef, 0);
        Open = actions.AddRef(OpenRef, 0);
        OpenIdle = actions.AddRef(OpenIdleRef, 0);
        Close = actions.AddRef(CloseRef, 0);
        CloseIdle = actions.AddRef(CloseIdleRef, 0);
        TrackMovement = actions.GetTrack(0);
        return actions;
    }
}
