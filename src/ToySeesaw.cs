/*
 * A two-seat seesaw that rocks only when both seats hold an animal. FixedUpdate tilts the pivot
 * toward the current side. When the tilt passes rotationLimit, the animal on the active seat goes
 * on a one-second jump, spinning by the trick angle queued by the last touch; on landing, side
 * flips so the other end goes next. Every step, both seated animals are placed above their seats,
 * and only the active one is lifted and rotated. A touch re-randomises the seated animals'
 * equipped timers. If a seat is free, the touch shows hover feedback on the first free seat
 * instead of queueing a trick.
 */
using UnityEngine;

public class ToySeesaw : MonoBehaviour {

    public int side = 1;
    float rot;
    public Transform pivotTransform;
    public float rotationLimit = 15;
    public float speedMultiplier = 2f;
	
    int jumps;

    // Physics
    public float jumpVelocity = 5;
    float gravity      = -9.81f;
    float midairY;
    bool midair;

    // Jump duration
    public float jumpHeight = 2;
    float jumpTimer;
    public float noInteractionTimer;

    // Seats
    public ToySeesawBase[] seats;


    // Tricks
    public float[] trickRotations;
    float trickRotation;
    float queuedTrickRotation;
    float animalRotation;

    void Start() {
        // The seesaw starts tilted fully to the negative end.
        rot = -rotationLimit;
        pivotTransform.eulerAngles = new Vector3(0, 0, rot);
    }

    public void OnTouch(DorvaraTouch touch) {


        // Only the first two entries of seats are used here and in FixedUpdate.
        for (int i = 0; i < 2; i++) {
            if (seats[i].state == ToyState.Equipped) {
                seats[i].equipedTimer = Random.Range(0, 1.0f);
            } 
        }
        for (int i = 0; i < 2; i++) {
            if (seats[i].state != ToyState.Equipped) {
                seats[i].hoverFeedback.hoverTouch     = touch;
                seats[i].hoverFeedback.hovering       = true;
                seats[i].hoverFeedback.hoveringTouch  = true;
                // Returning here means a trick is queued only when both seats are occupied.
                return;
            }
        }

        queuedTrickRotation = trickRotations[Random.Range(0, trickRotations.Length)];
    }

    public void FixedUpdate() {

        var allSeatsEquipped = true;
        for (int i = 0; i < 2; i++) {
            if (seats[i].state != ToyState.Equipped) {
                allSeatsEquipped = false;
                break;
            }
        }

        // A positive side makes seat 1 the active seat; zero or a negative side makes it seat 0.
        var activeSeat = side > 0 ? 1 : 0;
        if (seats[activeSeat].state != ToyState.Equipped) {
            return;
        }

        if (midair) {

            jumpTimer += Time.deltaTime;
            // Start and end are both zero, so only the y of the result is used, as the active
            // animal's height offset at this jumpTimer.
            midairY = World.Parabola(Vector3.zero, Vector3.zero, jumpHeight, jumpTimer).y;
            // The spin grows linearly with time: a 360-degree trick is at 180 degrees halfway
            // through the jump.
            animalRotation = trickRotation * jumpTimer;

            if (jumpTimer >= 1) {
                animalRotation = 0f;
                midairY = 0;
                midair = false;
                side = -side;
                seats[activeSeat].animal.animController.PlayAni(seats[activeSeat].animal.animList.Idle, true);
            }
        }

        else if (allSeatsEquipped) {
            pivotTransform.eulerAngles = new Vector3(0, 0, rot);
            // The pivot is written before rot advances, so the shown angle lags one step behind.
            rot += Time.deltaTime * speedMultiplier * side;

            // For example, with rotationLimit 15 and side 1, a rot of 15.03 is clamped to 15, and
            // the jump starts.
            if (Mathf.Abs(rot) > rotationLimit) {
                rot = rotationLimit * side;

                midairY = 0;
                midair = true;
                jumpTimer = 0;
                trickRotation = queuedTrickRotation;
                // The queued trick is used up here, so without a new touch the next jump has no
                // spin.
                queuedTrickRotation = 0;
                seats[activeSeat].animal.animController.PlayAni(seats[activeSeat].animal.animList.InTheAir, true);
                SoundController.instance.PlaySound(Sounds.AnimalJump, 2,true,this.transform.position.x);
                SoundController.instance.PlaySound(Sounds.SeesawSwings, 2,true,this.transform.position.x);
            }
        }

        for (int i = 0; i < 2; i++) {
            if (seats[i].state == ToyState.Equipped) {
                // This uses the same 0.6 offset that ToySeesawBase.EndEquip adds when raising the
                // animal's pivot.
                seats[i].animal.transform.position = seats[i].transform.position + ((activeSeat == i ? Vector3.up * midairY : Vector3.zero)) + Vector3.up * 0.6f;
                seats[i].animal.transform.rotation = activeSeat == i ? Quaternion.Euler(0f, 0f, animalRotation) : Quaternion.identity;
            }
        }
    }
}
