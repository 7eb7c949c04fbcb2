/*
 * A swing toy moved by 2D rigidbody impulses applied 2.5 units below the seat. Equip gives an
 * initial push up and to the left. A touch on a ridden swing is stored and resets the equipped
 * timer. EquipedUpdate then applies a swipe impulse, or, when a non-swipe touch is released, a
 * push from the drag between the last held position and the release point. It keeps the rider on
 * the snap point, and plays left or right sounds when the side triggers fire near the bottom of
 * the arc.
 */
using UnityEngine;

public class ToySwing : ToyBase {

    DorvaraTouch touch;

    public GameObject swingSeat;
    public Rigidbody2D rb;
    public float force;
    Vector3 lastPos;
    Vector3 currentPos;
    public CollisionBase triggerEntryDetector;
    float lastRot;
    bool forcePlay;
    Vector2 lastDir;

    public override void OnTouch(DorvaraTouch _touch) {

        base.OnTouch(_touch);

        if (animal == null) {
            return;
        }

        touch = _touch;
        equipedTimer = 0;
    }

    public override void EndEquip() {
        base.EndEquip();

        var initialForce = new Vector2(-1, 1);

        rb.centerOfMass = Vector2.down * 2.5f;
        // The push point is 2.5 units down the seat's local up, matching the centre of mass set
        // above.
        var offset = swingSeat.transform.position - swingSeat.transform.up * 2.5f;
        rb.AddForceAtPosition(initialForce * force, offset, ForceMode2D.Impulse);
        lastRot = rb.rotation;
        lastDir = rb.velocity.normalized;
    }

    private void UpdateSound ()
    {
        if (triggerEntryDetector.activeCollider != null)
        {
            // This is a quaternion component, not degrees; for a rotation purely about z, 0.3
            // corresponds to about 35 degrees.
            var rot = Mathf.Abs(this.swingSeat.transform.rotation.z);
            if (triggerEntryDetector.activeCollider.name == "left")
            {
                if (rot <= 0.3f)
                {
                    SoundController.instance.PlaySound(Sounds.ToySwingLeft, 1, true, this.transform.position.x);
                }
            }
            else if (triggerEntryDetector.activeCollider.name == "right")
            {
                if (rot <= 0.3f)
                {
                    SoundController.instance.PlaySound(Sounds.ToySwingRight, 1, true, this.transform.position.x);
                }

            }
            triggerEntryDetector.SetCollider(null);
        }
    }

    public override void Update()
    {
        base.Update();

        UpdateSound();
    }

    public override void EquipedUpdate() {
        base.EquipedUpdate();

        if (animal != null) {
            animal.transform.position = this.toySnapPosition.transform.position;
            animal.transform.eulerAngles = this.toySnapPosition.transform.eulerAngles;
        }

        if (touch != null) {
            if (touch.touch.phase == TouchPhase.Ended) {

                if (touch.gesture != TouchGesture.Swipe) {
                    currentPos = touch.pos;
                    // lastPos is the last position seen while the touch was held, so the negated
                    // difference pushes along the drag. For example, a drag from x = 0 to x = 2
                    // gives a direction of (-2, 0) and an impulse of (2 * force, 0).
                    Vector2 direction = lastPos - currentPos;
                    var offset = swingSeat.transform.position - swingSeat.transform.up * 2.5f;
                    rb.AddForceAtPosition(-(direction * force), offset, ForceMode2D.Impulse);
                }

                touch = null;

            } else {

                if (touch.gesture == TouchGesture.Swipe) {

                    var swipeDistance = touch.swipeDistance;

                    if (swipeDistance < 1.5f) {
                        // Short swipes are raised to 1.5, so every swipe gives at least a minimum
                        // push.
                        swipeDistance = 1.5f;
                    }
                    var direction = swingSeat.transform.rotation *  touch.swipeDirection * swipeDistance * force;
                    var offset = swingSeat.transform.position - swingSeat.transform.up * 2.5f;
                    rb.AddForceAtPosition(-direction, offset, ForceMode2D.Impulse);

                    // Clearing the touch makes each swipe apply one impulse only.
                    touch = null;

                } else {
                    lastPos = touch.pos;
                }
            }
        }
    }
}
