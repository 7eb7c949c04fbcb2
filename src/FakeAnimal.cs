/*
 * Plays Spine animations for an animal. ActivateWithData applies the animal's skin, builds the
 * controller and clip lists, and starts the idle loop. While isInteracting is set, PlayAnimation
 * starts one action clip chosen by direction or at random. Update counts completions of that clip,
 * returns to idle after enough of them, and starts the toy's removal when the stored touch becomes
 * a swipe.
 */
using Spine.Unity;
using Spine;
using System.Collections.Generic;
using UnityEngine;

public class FakeAnimal : MonoBehaviour
{
    public Collider2D myCollider;
    public SkeletonAnimation spineObj;
    public SpineAnimationsController animController;
    public ToyBase toy;
    public bool isInteracting;
    DorvaraTouch touch;
    TrackEntry trackEntry;
    /// <summary>
    /// The number of completions that ends an action clip; the None direction picks it at random.
    /// </summary>
    int repeatCount = 3;
    int repeatCounter;
    public AnimationReferenceAsset[] animsRef;
    public AnimationReferenceAsset[] idleAnimsRef;
    List<SpineAni> anims;
    List<SpineAni> idleAnims;

    public void ActivateWithData(AnimalBehaviour _animal)
    {
        isInteracting = false;
        // Resetting slots to the setup pose and reapplying the state makes the new skin's
        // attachments show at once.
        spineObj.Skeleton.SetSkin(_animal.animalData.type.ToString());
        spineObj.Skeleton.SetSlotsToSetupPose();
        spineObj.AnimationState.Apply(spineObj.Skeleton);

        if (animController == null)
        {
            animController = new SpineAnimationsController(spineObj);
        }

        InitAnims();
        PlayAnimation(AnimationDirection.None);
    }

    void InitAnims()
    {
        // Lists are built once, so later activations reuse them and changes to animsRef after the
        // first call have no effect.
        if (anims != null && idleAnims != null)
        {
            return;
        }

        anims = new List<SpineAni>();
        // Needs at least three action references and one idle reference; indices 0, 1 and 2 map to
        // Left, Center and Right in PlayAnimation.
        anims.Add(animController.AddRef(animsRef[0]));
        anims.Add(animController.AddRef(animsRef[1]));
        anims.Add(animController.AddRef(animsRef[2]));

        idleAnims = new List<SpineAni>();
        idleAnims.Add(animController.AddRef(idleAnimsRef[0]));

    }

    void PlayIdleAnimations()
    {
        animController.PlayAni(idleAnims[0], true);
    }

    public void PlayAnimation(AnimationDirection _dir = AnimationDirection.None)
    {
        if(!isInteracting)
        {
            PlayIdleAnimations();
            return;
        }

        // An action that is still running blocks a new one until Update clears trackEntry.
        if(trackEntry != null)
        {
            return;
        }

        switch (_dir)
        {
            case AnimationDirection.None:
                trackEntry = animController.PlayAni(anims[UnityEngine.Random.Range(0,anims.Count)], true);
                // Integer Random.Range excludes its maximum, so this is 1 or 2.
                repeatCount = UnityEngine.Random.Range(1,3);
                repeatCounter = 0;
                break;
            case AnimationDirection.Left:
                trackEntry = animController.PlayAni(anims[0]);
                break;
            case AnimationDirection.Center:
                trackEntry = animController.PlayAni(anims[1]);
                break;
            case AnimationDirection.Right:
                trackEntry = animController.PlayAni(anims[2]);
                break;
        }
    }

    public void OnTouch(DorvaraTouch _touch)
    {
        touch = _touch;
    }

    void Update()
    {
        // Reaching repeatCount clears the action, and because isInteracting is now false,
        // PlayAnimation falls back to idle.
        if (trackEntry != null && trackEntry.IsComplete)
        {
            repeatCounter++;
            if (repeatCounter >= repeatCount)
            {
                isInteracting = false;
                trackEntry = null;
                PlayAnimation();
            }
        }

        //This is to delete the animals after release
        if (touch != null && touch.gesture == TouchGesture.Swipe)
        {
            // Clearing touch makes a single swipe start the removal only once.
            toy.BeginRemove();
            touch = null;
        }
    }
}
