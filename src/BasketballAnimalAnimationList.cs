/*
 * Holds the Spine animation references for a basketball animal and turns them into playable
 * SpineAni entries. Start only flags isReady; BasketballAnimal.Update then calls Init, which
 * creates a controller for the skeleton, registers every reference on track 0 or 1, keeps both
 * tracks for later speed changes, and fills the list used for random reactions. isInitialized
 * keeps that caller from building a second controller.
 */
using System.Collections.Generic;
using UnityEngine;

public class BasketballAnimalAnimationList : AnimationListBase
{
    public Spine.Unity.AnimationReferenceAsset IdleRef;
    public Spine.Unity.AnimationReferenceAsset IdleLeftRef;
    public Spine.Unity.AnimationReferenceAsset IdleRightRef;
    public Spine.Unity.AnimationReferenceAsset InAirRef;
    public Spine.Unity.AnimationReferenceAsset SquatRef;
    public Spine.Unity.AnimationReferenceAsset WalkLeftRef;
    public Spine.Unity.AnimationReferenceAsset WalkRightRef;

    public Spine.Unity.AnimationReferenceAsset HappyRef;
    public Spine.Unity.AnimationReferenceAsset SurpriseRef;
    public Spine.Unity.AnimationReferenceAsset SadRef;
    public Spine.Unity.AnimationReferenceAsset NeutralRef;
    public Spine.Unity.AnimationReferenceAsset NodRef;
    public Spine.Unity.AnimationReferenceAsset HeadShakeRef;
    public Spine.Unity.AnimationReferenceAsset RunRightRef;

    public SpineAni Idle;
    public SpineAni RideLeft;
    public SpineAni RideRight;
    public SpineAni InTheAir;
    public SpineAni Squat;
    public SpineAni WalkLeft;
    public SpineAni WalkRight;

    public SpineAni Happy;
    public SpineAni Surprise;
    public SpineAni Sad;
    public SpineAni Neutral;
    public SpineAni Nod;
    public SpineAni HeadShake;
    public SpineAni RunRight;

    public Spine.Unity.SkeletonAnimation skeleton;

    [HideInInspector]
    public SpineTrack TrackMovement, TrackEmotion;

    public bool isReady;
    public bool isInitialized;

    public List<SpineAni> emotionAni;

    public void Start()
    {
        isReady = true;
    }

    public override SpineAnimationsController Init()
    {
        // Each call builds a fresh controller and registers every reference again.
        actions = new SpineAnimationsController(skeleton);

        Idle = actions.AddRef(IdleRef, 0);
        RideLeft = actions.AddRef(IdleLeftRef, 0);
        RideRight = actions.AddRef(IdleRightRef, 0);
        InTheAir = actions.AddRef(InAirRef, 0);
        Squat = actions.AddRef(SquatRef, 0);
        WalkLeft = actions.AddRef(WalkLeftRef, 0);
        WalkRight = actions.AddRef(WalkRightRef, 0);

        // GoToTarget, ReadyForCannon and MoveFromScreen change this track's time scale.
        TrackMovement = actions.GetTrack(0);

        Happy = actions.AddRef(HappyRef, 1);
        Surprise = actions.AddRef(SurpriseRef, 1);
        Sad = actions.AddRef(SadRef, 1);
        Neutral = actions.AddRef(NeutralRef, 1);
        Nod = actions.AddRef(NodRef, 1);
        HeadShake = actions.AddRef(HeadShakeRef, 1);
        // RunRight sits on track 0 though it is registered among the track 1 emotions.
        RunRight = actions.AddRef(RunRightRef, 0);

        TrackEmotion = actions.GetTrack(1);

        // Replaces any list assigned in the inspector; only Nod, HeadShake and Happy are picked
        // from at random.
        emotionAni = new List<SpineAni>();
        emotionAni.Add(Nod);
        emotionAni.Add(HeadShake);
        emotionAni.Add(Happy);

        isInitialized = true;
        return actions;
    }
}
