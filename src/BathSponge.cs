/*
 * Lets the player drag a sponge onto the bath toy and wash the animal while the two overlap.
 * OnTouch stores the touch, and Update moves the sponge with that touch each frame. When the touch
 * ends or is cancelled, Update stops the particles and tweens the sponge back to its origin, and
 * new touches are ignored until the tween finishes. The trigger callbacks share bathTouchable.
 * Enter latches it and starts the washing sound, Stay keeps the bath's interaction timer reset and
 * shows the bubbles, and Exit clears it, pauses the bubbles and stops the sound.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class BathSponge : MonoBehaviour
{
    /// <summary>
    /// sponge/brush transform reference
    /// </summary>
    public Transform origin;
    public ParticleSystem spongeParticles;
    /// <summary>
    /// the toybath reference
    /// </summary>
    public ToyBath bath;
    public AnimationReferenceAsset animRef;
    /// <summary>
    /// the animal skeletonAnimation this toy interacts with
    /// </summary>
    public SkeletonAnimation skeleton;

    [HideInInspector]
    public AnimalBubbleState bubbleState;
    private Vector3 touchOffset;
    private bool hasTouch;
    private DorvaraTouch touch;
    /// <summary>
    /// Cleared while the animated return runs. OnTouch ignores touches until EnableInteraction or
    /// an instant return sets it back to true.
    /// </summary>
    private bool canInteract = true;
    /// <summary>
    /// The bath collider being scrubbed, or null when not washing. Enter sets it only when it is
    /// null, so overlapping a second bath collider does not restart the sound.
    /// </summary>
    private Touchable bathTouchable;
    private Spine.Animation bubblesAnim;

    private void OnEnable()
    {
        bubblesAnim = animRef.Animation;
    }

    public Spine.Animation GetBubbleAnimation()
    {
        return bubblesAnim;
    }

    public bool HasTouch()
    {
        return hasTouch;
    }

    public void OnTouch(DorvaraTouch _touch)
    {
        if (!canInteract)
            return;
        
        // The z comes from the sponge itself, so the offset's z is always 0 and dragging keeps the
        // sponge at its own depth.
        touchOffset = new Vector3(_touch.pos.x, _touch.pos.y, transform.position.z) - transform.position;
        touch = _touch;
        hasTouch = true;
    }

    /// <summary>
    /// The instant path stops any running tween and resets the drag and washing state at once. The
    /// animated path moves at speed 15 and re-enables touches only through the "oncomplete"
    /// message.
    /// </summary>
    public void ReturnToOrigin(bool _instant = false)
    {
        if (_instant)
        {
            iTween.Stop(gameObject);
            transform.position = origin.position;
            hasTouch = false;
            bathTouchable = null;
            canInteract = true;
        }
        else
        {
            canInteract = false;
            iTween.MoveTo(gameObject, iTween.Hash("position", origin.position, "speed", 15f, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "EnableInteraction"));
        }
    }

    public void ScaleIn()
    {
        iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.zero, "speed", 4f, "easetype", iTween.EaseType.easeOutElastic));
    }

    /// <summary>
    /// iTween calls this by the name given in ReturnToOrigin, so renaming it would leave
    /// canInteract false after every animated return.
    /// </summary>
    private void EnableInteraction()
    {
        canInteract = true;
    }

    private void Update()
    {
        if (!hasTouch)
            return;

        transform.position = new Vector3(touch.pos.x, touch.pos.y, transform.position.z) + touchOffset;
        // hasTouch is cleared before the return tween starts, so Update stops moving the sponge to
        // the finger while the tween runs.
        if (touch.touch.phase == TouchPhase.Ended || touch.touch.phase == TouchPhase.Canceled)
        {
            spongeParticles.Stop();
            hasTouch = false;
            ReturnToOrigin();
        }

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Toy" && bathTouchable == null && collision.GetComponent<Touchable>() != null && collision.GetComponent<Touchable>().toy == bath)
        {
            bath.OnInteractionEnd();
            bathTouchable = collision.GetComponent<Touchable>();
            bubbleState = AnimalBubbleState.Increasing;
            SoundController.instance.PlayLoopSound(Sounds.BathWashing, true, transform.parent.transform.position.x, 1f);
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // Runs every physics step while overlapping, and each step resets the bath's interaction
        // timer.
        if (collision.tag == "Toy" && bathTouchable != null && bathTouchable.type == TouchableTypes.Toy && bathTouchable.toy == bath)
        {
            bath.ResetInteractionTimer();
            // The particle check makes the reparenting and Play happen once per overlap, not on
            // every step.
            if (!spongeParticles.isPlaying)
            {
                // The first wash moves the skeleton out from under the sponge and onto the bath's
                // animal. It is scaled to 0.2 and placed 0.08 lower in z than the animal.
                if (skeleton.gameObject.transform.parent == this.gameObject.transform)
                {
                    skeleton.gameObject.transform.parent = bath.animal.transform;
                    skeleton.transform.localScale = new Vector3(0.2f, 0.2f, 1);
                    skeleton.gameObject.transform.position = new Vector3(bath.animal.transform.position.x, bath.animal.transform.position.y, bath.animal.transform.position.z - 0.08f);
                    bubbleState = AnimalBubbleState.Increasing;
                }
                spongeParticles.Play();
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Only the latched collider counts here, so leaving some other toy collider does not stop
        // the washing.
        if (collision.tag == "Toy" && bathTouchable != null && bathTouchable.type == TouchableTypes.Toy && bathTouchable.toy == bath && collision.GetComponent<Touchable>() == bathTouchable)
        {
            bathTouchable = null;
            spongeParticles.Stop();
            bath.RunIteractionTimer(1);
            bubbleState = AnimalBubbleState.Paused;
            SoundController.instance.StopLoopSound(Sounds.BathWashing);
        }
    }
}
