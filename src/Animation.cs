using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

//BUILT ON THE SPINE SYSTEM,
//AUGMENTED TO ALLOW PROPER ANIMATION PLAYBACK
public class SpineAni : System.Object
{
    public AnimationReferenceAsset refAni; //the spine animation reference asset
    public string refAniName;  //in case you're referencing by string and not reference asset
    public int ind;	//This animation's track index

    public SpineAni(AnimationReferenceAsset _refAni, int _ind)
    {
        refAni = _refAni;
        ind = _ind;
    }
    public SpineAni(string _refAni, int _ind)
    {
        refAniName = _refAni;
        ind = _ind;
    }
}

public class SpineAnimationsController {
    //SPLITS SPINE ANIMATIONS INTO "TRACKS"
    public SkeletonAnimation skeletonAnimation;

    private int aniInd; //tracks can store a lot of animations after the first one,
    //which should be variable length, so they all support having unique Ids to
    //handle them even if their reference is sent as a string and not an actual
    //SpineAnimation reference, in case you need it for some weird reason.
    public TrackEntry trackableEntry; //to track the entry
    Dictionary<int, SpineTrack> tracks = new Dictionary<int, SpineTrack>();

    public SpineAnimationsController(SkeletonAnimation skeleton) //the single parameter to create a controller
    {
        skeletonAnimation = skeleton;
        aniInd = 0;
    }

    public SpineTrack GetTrack(int ind)
    {
        SpineTrack _track;

        if (!tracks.TryGetValue(ind, out _track)){
            //CREATE TRACK, 0 DURATION
            SpineTrack track = new SpineTrack(ind);
            track.setAnimation(skeletonAnimation.AnimationState.AddEmptyAnimation(ind, 0, 0));
            tracks.Add(ind, track);

            return track;
        }
        else {
            return _track;
        }
    }

    public TrackEntry AddToPlaySequence(SpineAni ani, bool loop=false, float delay=0, float timeScale = 1)
    {
        //ADDS THIS ANIMATION TO AN EXISTING PLAY SEQUENCE ON THE TRACK
        SpineTrack track = GetTrack(ani.ind);
        TrackEntry entry = ani.refAni != null ? skeletonAnimation.AnimationState.AddAnimation(track.index, ani.refAni, loop, delay) : skeletonAnimation.AnimationState.AddAnimation(track.index, ani.refAniName, loop, delay);
        entry.TimeScale = timeScale;
        return entry;
    }

    public void TrackEntry(TrackEntry _entry) {
        trackableEntry = _entry;
    }

    public void PlayAniFromRef(AnimationReferenceAsset ani, bool loop = false)
    {
        //NOT USED, DEPRECATED.
    }

    public TrackEntry PlayAni(SpineAni ani, bool loop=false)
    {
        //PLAYS AN ANIMATION ON ITS ASSIGNED INDEX, DELETES THE CURRENT ANIMATION IF NEEDED
        SpineTrack track = GetTrack(ani.ind);
        TrackEntry entry = ani.refAni != null ? skeletonAnimation.AnimationState.SetAnimation(ani.ind, ani.refAni, loop) : skeletonAnimation.AnimationState.SetAnimation(ani.ind, ani.refAniName, loop);
        track.setAnimation(entry);
        return entry;
    }

   public void PlayRandomAni(List<SpineAni> anis, bool loop=false)
    {
        //PLAYS A RANDOM ANIMATION FROM THE GIVEN LIST
        SpineAni ani = anis[UnityEngine.Random.Range(0, anis.Count)];
        SpineTrack track = GetTrack(ani.ind);
        track.setAnimation(ani.refAni != null ? skeletonAnimation.AnimationState.SetAnimation(ani.ind, ani.refAni, loop) : skeletonAnimation.AnimationState.SetAnimation(ani.ind, ani.refAniName, loop));
    }

    public void ClearTrack(SpineTrack track)
    {
        //IF YOU WANT TO MANUALLY REMOVE SPINE TRACKS IN CODE THIS IS HOW
        skeletonAnimation.AnimationState.ClearTrack(track.index);
        track.setAnimation(skeletonAnimation.AnimationState.AddEmptyAnimation(track.index, 0, 0));
    }

    public void ResetTrack(SpineTrack track)
    {
        //IF YOU WANT TO MANUALLY REMOVE SPINE TRACKS IN CODE THIS IS HOW
        skeletonAnimation.AnimationState.ClearTrack(track.index);
        skeletonAnimation.skeleton.SetToSetupPose();
        skeletonAnimation.Update(Time.deltaTime);
        track.setAnimation(skeletonAnimation.AnimationState.AddEmptyAnimation(track.index, 0, 0));
    }

    public void RemoveAnimation(SpineAni animation){
        //IF YOU WANT TO MANUALLY REMOVE SPINE TRACKS IN CODE THIS IS HOW
        skeletonAnimation.AnimationState.ClearTrack(animation.ind);
        SpineTrack track = GetTrack(animation.ind);
        skeletonAnimation.skeleton.SetToSetupPose();
        skeletonAnimation.Update(Time.deltaTime);
        track.setAnimation(skeletonAnimation.AnimationState.AddEmptyAnimation(track.index, 0, 0));
    }

    public SpineAni AddRef(AnimationReferenceAsset refAni)
    {
        //manual animation index increment if you want to create a SpineAni and access it
        //at a later time
        SpineAni ani = new SpineAni(refAni, aniInd);
        aniInd++; //array to jump to next time
        return ani;
    }
    public SpineAni AddRef(AnimationReferenceAsset refAni, int _trackInd)
    {
        //create the animation assigning an index
        //becomes index + 1 for the next animation, so you'll want them in proper incremental order
        aniInd = _trackInd + 1;
        return new SpineAni(refAni, _trackInd);
    }
    public SpineAni AddRef(string refAni, int _trackInd)
    {
        //create the animation assigning an index
        //becomes index + 1 for the next animation, so you'll want them in proper incremental order
        aniInd = _trackInd + 1;
        return new SpineAni(refAni, _trackInd);
    }
    public List<SpineAni> AddRef(List<AnimationReferenceAsset> refAnis, int _trackInd)
    {
        //Adds multiple reference assets within the same track, probably
        //not particularly useful for playing them, but useful for RandomPlay or tracking
        List<SpineAni> _list = new List<SpineAni>();
        foreach (AnimationReferenceAsset r in refAnis)
        {
            _list.Add(new SpineAni(r, _trackInd));
        }
        aniInd = _trackInd + 1;
        return _list;
    }
}

//SPINE TRACK CLASS,
//USED TO TRACK AND HANDLE A TRACK IN THE SPINE SYSTEM
public class SpineTrack {

	public TrackEntry track; //represents the actual track
	public int index; //the track index
	private float timeScale;
    //You can manipulate it here, but that's not very safe, since you're bypassing handling
    //in the Animation class, so I recommend changing the time scale with setTimeScale,
    //which will immediately change it across the local spine animation object

    public SpineTrack(int ind) {
		//THE ASSIGNED TRACK INDEX
		index = ind;
        timeScale = 1;
	}

    public void setAnimation(TrackEntry _track) {
        track = _track;
        track.TimeScale = timeScale;
    }
    public void pause() {
        //PAUSES THIS ANIMATION'S PLAYBACK
        track.TimeScale = 0;
    }
    public void continueT() {
        //RESUMES THIS ANIMATION'S PLAYBACK
        track.TimeScale = timeScale;
    }

	public void setTimeScale(float _timeScale) {
        //CHANGES THIS ANIMATION'S PLAYBACK SPEED
		timeScale = _timeScale;
        track.TimeScale = timeScale;
	}
}
