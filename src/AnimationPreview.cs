/*
 * Plays refAni on this object's SkeletonAnimation with the loop flag and timeScale, and is marked
 * to run in edit mode. up() restarts playback whenever the reference asset or the loop flag
 * changes, remembers the last seen values in copyAni and loopCopy, and applies timeScale to track
 * 0.
 */
using UnityEngine;
using Spine.Unity;

[ExecuteInEditMode]
public class AnimationPreview : MonoBehaviour
{
    SpineAnimationsController animations;
    SpineTrack track;
    public float timeScale = 1;
    public AnimationReferenceAsset refAni;
    AnimationReferenceAsset copyAni;
    public bool loop;
    bool loopCopy;

    void Awake()
    {

    }

    void Start()
    {
    }

    void up()
    {
        if (refAni != null && refAni != copyAni)
        {
            replay();
            copyAni = refAni;
        }
        if (loop != loopCopy)
        {
            replay();
            loopCopy = loop;
        }
        if (track != null)
            track.setTimeScale(timeScale);
    }

    void replay()
    {
        // Resets the old controller's track before a new controller replaces it.
        if (animations != null)
            animations.ResetTrack(track);
        animations = new SpineAnimationsController(GetComponent<SkeletonAnimation>());
        var ani = animations.AddRef(refAni);
        animations.PlayAni(ani, loop);
        track = animations.GetTrack(0);
    }
}
