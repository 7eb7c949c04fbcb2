/*
 * A draggable physics toy. A touch switches off gravity and the bounce material, and the rigidbody
 * is steered toward the finger each physics step until the touch ends, when both are restored.
 * While not dragged, hits with objects tagged Bottom cancel the z velocity and restore the z
 * recorded in the last FixedUpdate, keeping the toy in its depth plane. The optional offset shifts
 * the pivot and the body by offsetY on grab and reverses that on release. interestTimer is set to
 * 5 on touch and counted down only while the toy is not dragged.
 */
using UnityEngine;

public class ToyOwl : MonoBehaviour {

    public Rigidbody rb;
    public Collider myCollider;
    public PhysicMaterial pMat;

    public Transform pivotTransform;
    public float offsetY;
    public bool offset;

    DorvaraTouch touch;
    bool dragging;
    float lastZ;
    public float interestTimer;

    private void Start() {
        
    }

    public virtual void OnTouch(DorvaraTouch _touch) {
        touch = _touch;
        dragging = true;
        rb.useGravity = false;
        myCollider.sharedMaterial = null;
        interestTimer = 5;

        if (offset) {
            pivotTransform.localPosition = Vector3.zero;
            // The pivot goes to zero while the body moves up by offsetY; Update reverses both on
            // release, so the two edits must stay symmetric.
            transform.position += transform.up * offsetY;
        }
    }

    private void OnCollisionStay(Collision collision) {
        if (dragging)
        {
            return;
        }
        if (collision.gameObject.CompareTag("Bottom"))
        {
            Vector3 vel = rb.velocity;
            vel.z = 0;
            rb.velocity = vel;

            Vector3 pos = rb.position;
            pos.z = lastZ;
            rb.position = pos;
        }
    }

    private void OnCollisionEnter(Collision collision) {
        if (dragging) {
            return;
        }
        if (collision.gameObject.CompareTag("Bottom")) {
            Vector3 vel = rb.velocity;
            vel.z = 0;
            rb.velocity = vel;

            Vector3 pos = rb.position;
            pos.z = lastZ;
            rb.position = pos;
        }

        if (collision.gameObject.CompareTag("Animal")) {
            AnimalBehaviour other = collision.gameObject.GetComponent<AnimalBehaviour>();
        }
    }

    private void Update() {
        if (!dragging) {
            if (interestTimer > 0f)
            {
                interestTimer -= Time.deltaTime;
            }
            return;
        }

        if (touch.touch.phase == TouchPhase.Ended) {
            touch = null;
            dragging = false;
            rb.useGravity = true;
            myCollider.sharedMaterial = pMat;

            if (offset) {
                pivotTransform.localPosition = Vector3.up * offsetY;
                transform.position -= transform.up * offsetY;
            }
        }
    }

    private void FixedUpdate() {
        // The z is recorded before the dragging check, so the collision callbacks always compare
        // against the latest physics-step depth.
        lastZ = rb.position.z;

        if (!dragging) {
            return;
        }

        Vector3 pos = touch.pos;
        pos.z = transform.position.z;

        Vector3 dir = pos - this.transform.position;

        // Velocity is proportional to the gap: a 0.5-unit distance gives 10 units per second, so
        // the body eases into the finger instead of snapping to it.
        rb.velocity = dir * 20;
    }
}
