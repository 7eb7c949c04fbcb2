/*
 * Public handlers drive the parent ToySkate found at Start, switching the board's and the animal's
 * animations and tracking cycle progress. ToyAnimationEventBase is an empty base type.
 * cyclesCompleted and isCycleCompleted only ever grow or become true, and they change back only
 * when Start or Reset clears them.
 */
using UnityEngine;

public class ToyAnimationEventBase : MonoBehaviour
{

}

public class ToyAnimationEventSkate : ToyAnimationEventBase
{   
    public int wheelRotateDirection;
    public int cyclesCompleted;
    public bool isCycleCompleted;

    private ToySkate skate;

    // Start is called before the first frame update
    void Start()
    {
        isCycleCompleted = false;
        cyclesCompleted = 0;
        // skate is set only here, so any handler that runs before Start would find it null.
        skate = GetComponentInParent<ToySkate>();

    }

    public void Reset()
    {
        isCycleCompleted = false;
        cyclesCompleted = 0;
    }
    
    public void ChangeWheelDirection(int _direction)
    {
        SoundController.instance.PlaySound(Sounds.SkateboardRide, 1.0f, true, transform.position.x, 0.25f);
        // Only -1 selects the left animations; 0, 1 or any other value rides right.
        if (_direction == -1)
        {
            skate.animController.PlayAni(skate.animList.RideLeft, false);
            skate.animal.animController.PlayAni(skate.animal.animList.IdleLeft, false);
        }
        else
        {
            skate.animController.PlayAni(skate.animList.RideRight, false);
            skate.animal.animController.PlayAni(skate.animal.animList.IdleRight, false);
        }
    }

    public void ResetTrickNumber()
    {
        skate.currentTrick = 0;
        // Keeps the animator's trickNum parameter in step with currentTrick after both are set
        // back to 0.
        skate.animator.SetInteger("trickNum", skate.currentTrick);
    }


    public void EndAnimationCompleted()
    {
        isCycleCompleted = true;
    }

    public void BeginInAirAnim()
    {
        skate.animal.animController.PlayAni(skate.animal.animList.InTheAir, true);
        skate.animal.animController.PlayAni(skate.animal.animList.Surprise, true);
    }

    public void EndInAirAnim()
    {
        skate.animal.animController.PlayAni(skate.animal.animList.Idle, true);
        skate.animal.animController.PlayAni(skate.animal.animList.ToungeOut, true);
    }

    public void IdleCycleCompleted()
    {
        cyclesCompleted++;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
