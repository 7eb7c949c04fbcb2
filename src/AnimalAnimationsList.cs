/*
 * Holds an animal's Spine animation references. Init wraps each one in a SpineAni registered on a
 * track of a SpineAnimationsController, then groups them into lists for random picks. Every
 * SpineAni field, track and list is assigned only in Init, so Init must run before any of them is
 * read. The getters return a uniformly random entry from a list, and the direction lists are split
 * into left and right.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class AnimalAnimationsList : AnimationListBase
{
	/// <summary>
	/// Skeleton on which Init builds the controller.
	/// </summary>
	public SkeletonAnimation skeletonAnimation;
	
	/// <summary>
	/// Assets assigned in the Inspector; Init turns each one into the hidden SpineAni field of the
	/// same name without the Ref suffix.
	/// </summary>
	public AnimationReferenceAsset ChewRef;
	public AnimationReferenceAsset EatRef;
	public AnimationReferenceAsset EatEndRef;
	public AnimationReferenceAsset EatStartRef;
	public AnimationReferenceAsset EyesCloseRef;
	public AnimationReferenceAsset FawnLeftRef;
	public AnimationReferenceAsset FawnRightRef;
	public AnimationReferenceAsset HappyRef;
	public AnimationReferenceAsset HeadShakeRef;
	public AnimationReferenceAsset HeadShakeLeftRef;
	public AnimationReferenceAsset HeadShakeRightRef;
	public AnimationReferenceAsset IdleRef;
	public AnimationReferenceAsset IdleLeftRef;
	public AnimationReferenceAsset IdleRightRef;
	public AnimationReferenceAsset InLoveRef;
	public AnimationReferenceAsset InTheAirRef;
	public AnimationReferenceAsset LayRef;
	public AnimationReferenceAsset LookAroundRef;
	public AnimationReferenceAsset NeutralRef;
	public AnimationReferenceAsset NodRef;
	public AnimationReferenceAsset NodLeftRef;
	public AnimationReferenceAsset NodRightRef;
	public AnimationReferenceAsset SadRef;
	public AnimationReferenceAsset SquatRef;
	public AnimationReferenceAsset SurpriseRef;
	public AnimationReferenceAsset TalkRef;
	public AnimationReferenceAsset ToungeOutRef;
	public AnimationReferenceAsset WalkRef;
	public AnimationReferenceAsset WalkLeftRef;
	public AnimationReferenceAsset WalkRightRef;
	public AnimationReferenceAsset WaveRef;
	public AnimationReferenceAsset WaveLeftRef;
	public AnimationReferenceAsset WaveRightRef;
	public AnimationReferenceAsset GalopRunRef;
	public AnimationReferenceAsset RunRightRef;
	public AnimationReferenceAsset RunLeftRef;
	public AnimationReferenceAsset TongueEyesRef;
	public AnimationReferenceAsset PlayRightRef;
	public AnimationReferenceAsset PlayLeftRef;
	
	/// <summary>
	/// Hidden from the Inspector because Init creates them at runtime; they are null before it
	/// runs.
	/// </summary>
	[HideInInspector] public SpineAni Chew;
	[HideInInspector] public SpineAni  Eat;
	[HideInInspector] public SpineAni  EatEnd;
	[HideInInspector] public SpineAni  EatStart;
	[HideInInspector] public SpineAni  EyesClose;
	[HideInInspector] public SpineAni  FawnLeft;
	[HideInInspector] public SpineAni  FawnRight;
	[HideInInspector] public SpineAni  Happy;
	[HideInInspector] public SpineAni  HeadShake;
	[HideInInspector] public SpineAni  HeadShakeLeft;
	[HideInInspector] public SpineAni  HeadShakeRight;
	[HideInInspector] public SpineAni  Idle;
	[HideInInspector] public SpineAni  IdleLeft;
	[HideInInspector] public SpineAni  IdleRight;
	[HideInInspector] public SpineAni  InLove;
	[HideInInspector] public SpineAni  InTheAir;
	[HideInInspector] public SpineAni  Lay;
	[HideInInspector] public SpineAni  LookAround;
	[HideInInspector] public SpineAni  Neutral;
	[HideInInspector] public SpineAni  Nod;
	[HideInInspector] public SpineAni  NodLeft;
	[HideInInspector] public SpineAni  NodRight;
	[HideInInspector] public SpineAni  Sad;
	[HideInInspector] public SpineAni  Squat;
	[HideInInspector] public SpineAni  Surprise;
	[HideInInspector] public SpineAni  Talk;
	[HideInInspector] public SpineAni  ToungeOut;
	[HideInInspector] public SpineAni  Walk;
	[HideInInspector] public SpineAni  WalkLeft;
	[HideInInspector] public SpineAni  WalkRight;
	[HideInInspector] public SpineAni  Wave;
	[HideInInspector] public SpineAni  WaveLeft;
	[HideInInspector] public SpineAni  WaveRight;
	[HideInInspector] public SpineAni  GalopRun;
	[HideInInspector] public SpineAni  RunRight;
	[HideInInspector] public SpineAni  RunLeft;
	[HideInInspector] public SpineAni  TongueEyes;
	[HideInInspector] public SpineAni  PlayRight;
	[HideInInspector] public SpineAni  PlayLeft;

	/// <summary>
	/// Read at the end of Init as tracks 0, 1 and 2, the same indices passed explicitly to AddRef.
	/// </summary>
	[HideInInspector] public SpineTrack TrackMovement;
	[HideInInspector] public SpineTrack TrackEmotion;
	[HideInInspector] public SpineTrack TrackEat;

	/// <summary>
	/// Pools for GetRandomAni. One animation can sit in several pools; Happy and Surprise are in
	/// all three.
	/// </summary>
	[HideInInspector] public List<SpineAni> actionClickEmotions;
	[HideInInspector] public List<SpineAni> actionOnCollisionEmotions;
	[HideInInspector] public List<SpineAni> actionCommunicationEmotions;

	//Emotional animations that are to be played when the direction is to the right.
	[HideInInspector] public  List<SpineAni> directionRightAnim;
	//Emotional animations that are to be played when the direction is to the left.
	[HideInInspector] public  List<SpineAni> directionLeftAnim;
	
	//Responce animations will only be played when they happen NOT IMMEDIATELY but after the animal approaches face us.
	[HideInInspector] public  List<SpineAni> directionLeftResponse;
	[HideInInspector] public  List<SpineAni> directionRightResponse;


	/// <summary>
	/// Order matters here: the controller must exist before AddRef is called, and the tracks are
	/// read only after every reference is registered. References without a second argument use
	/// AddRef's own default track. Calling Init again replaces the controller and every list.
	/// </summary>
	public override SpineAnimationsController Init() {
		actions = new SpineAnimationsController(skeletonAnimation);
		// The second argument is the track index. Chew and the facial emotions go on 1, Eat,
		// EatStart and EatEnd share 2, and the Fawn pair uses 0.
		Chew = actions.AddRef(ChewRef, 1);
		Eat = actions.AddRef(EatRef, 2);
		EatEnd = actions.AddRef(EatEndRef, 2);
		EatStart = actions.AddRef(EatStartRef, 2);
		EyesClose = actions.AddRef(EyesCloseRef, 1);
		FawnLeft = actions.AddRef(FawnLeftRef, 0);
		FawnRight = actions.AddRef(FawnRightRef, 0);
		Happy = actions.AddRef(HappyRef, 1);
		HeadShake = actions.AddRef(HeadShakeRef);
		HeadShakeLeft = actions.AddRef(HeadShakeLeftRef);
		HeadShakeRight = actions.AddRef(HeadShakeRightRef);
		Idle = actions.AddRef(IdleRef);
		IdleLeft = actions.AddRef(IdleLeftRef);
		IdleRight = actions.AddRef(IdleRightRef);
		InLove = actions.AddRef(InLoveRef, 1);
		InTheAir = actions.AddRef(InTheAirRef);
		Lay = actions.AddRef(LayRef);
		LookAround = actions.AddRef(LookAroundRef);
		Neutral = actions.AddRef(NeutralRef, 1);
		Nod = actions.AddRef(NodRef);
		NodLeft = actions.AddRef(NodLeftRef);
		NodRight = actions.AddRef(NodRightRef);
		Sad = actions.AddRef(SadRef, 1);
		Squat = actions.AddRef(SquatRef);
		Surprise = actions.AddRef(SurpriseRef, 1);
		Talk = actions.AddRef(TalkRef, 1);
		ToungeOut = actions.AddRef(ToungeOutRef, 1);
		Walk = actions.AddRef(WalkRef);
		WalkLeft = actions.AddRef(WalkLeftRef);
		WalkRight = actions.AddRef(WalkRightRef);
		Wave = actions.AddRef(WaveRef);
		WaveLeft = actions.AddRef(WaveLeftRef);
		WaveRight = actions.AddRef(WaveRightRef);
		GalopRun = actions.AddRef(GalopRunRef);
		RunRight = actions.AddRef(RunRightRef);
		RunLeft = actions.AddRef(RunLeftRef);
		TongueEyes = actions.AddRef(TongueEyesRef, 1);
		PlayRight = actions.AddRef(PlayRightRef);
		PlayLeft = actions.AddRef(PlayLeftRef);

		// Three click reactions, each equally likely through GetRandomAni.
		actionClickEmotions = new List<SpineAni>();
		actionClickEmotions.Add(InLove);
		actionClickEmotions.Add(Happy);
		actionClickEmotions.Add(Surprise);

		// Four collision reactions; EyesClose and TongueEyes are here but not among the click
		// emotions.
		actionOnCollisionEmotions = new List<SpineAni>();
		actionOnCollisionEmotions.Add(Happy);
		actionOnCollisionEmotions.Add(Surprise);
		actionOnCollisionEmotions.Add(EyesClose);
		actionOnCollisionEmotions.Add(TongueEyes);

		// The largest pool, with eight emotions, all registered on track 1 above, as are the click
		// and collision pools.
		actionCommunicationEmotions = new List<SpineAni>();
		actionCommunicationEmotions.Add(InLove);
		actionCommunicationEmotions.Add(Talk);
		actionCommunicationEmotions.Add(Surprise);
		actionCommunicationEmotions.Add(Neutral);
		actionCommunicationEmotions.Add(Happy);
		actionCommunicationEmotions.Add(Sad);
		actionCommunicationEmotions.Add(ToungeOut);
		actionCommunicationEmotions.Add(TongueEyes);

		// The right and left lists hold the same five kinds in the same order, so index i names
		// the mirrored animation in each.
		directionRightAnim = new List<SpineAni>();
		directionRightAnim.Add(NodRight);
		directionRightAnim.Add(FawnRight);
		directionRightAnim.Add(IdleRight);
		directionRightAnim.Add(WaveRight);
		directionRightAnim.Add(HeadShakeRight);

		directionLeftAnim = new List<SpineAni>();
		directionLeftAnim.Add(NodLeft);
		directionLeftAnim.Add(FawnLeft);
		directionLeftAnim.Add(IdleLeft);
		directionLeftAnim.Add(WaveLeft);
		directionLeftAnim.Add(HeadShakeLeft);

		// The response lists are the three-item subset of the direction lists, leaving out Fawn
		// and Wave.
		directionLeftResponse = new List<SpineAni>();
		directionLeftResponse.Add(NodLeft);
		directionLeftResponse.Add(IdleLeft);
		directionLeftResponse.Add(HeadShakeLeft);

		directionRightResponse = new List<SpineAni>();
		directionRightResponse.Add(NodRight);
		directionRightResponse.Add(IdleRight);
		directionRightResponse.Add(HeadShakeRight);
		
		TrackMovement =	actions.GetTrack(0);
		TrackEmotion = actions.GetTrack(1);
		TrackEat = actions.GetTrack(2);

		return actions;
	}

	/// <summary>
	/// The int overload of Random.Range excludes the maximum, so every index from 0 to Count - 1 is
	/// equally likely. An empty list has no valid index and the lookup throws.
	/// </summary>
	public SpineAni GetRandomAni (List<SpineAni> _list)
	{
		return _list[UnityEngine.Random.Range(0, _list.Count)];
	}

	/// <summary>
	/// Picks one of three response animations, each with about a one in three chance. Any Direction
	/// other than Right or Left falls through the switch and returns null.
	/// </summary>
	public SpineAni GetResponseAnimByDirection (Direction _dir)
	{
		SpineAni ani = null;
		switch (_dir)
		{
			case Direction.Right:
				ani = directionRightResponse[UnityEngine.Random.Range(0, directionRightResponse.Count)];
				break;
			case Direction.Left:
				ani = directionLeftResponse[UnityEngine.Random.Range(0, directionLeftResponse.Count)];
				break;
		}

		return ani;
	}

	/// <summary>
	/// Works like GetResponseAnimByDirection but over the five-item lists, so Fawn and Wave can
	/// also come up; other directions again return null.
	/// </summary>
	public SpineAni GetAnimByDirection(Direction _dir)
	{
		SpineAni ani = null;
		switch (_dir)
		{
			case Direction.Right:
				ani = directionRightAnim[UnityEngine.Random.Range(0, directionRightAnim.Count)];
				break;
			case Direction.Left:
				ani = directionLeftAnim[UnityEngine.Random.Range(0, directionLeftAnim.Count)];
				break;
		}
		return ani;
	}
}
