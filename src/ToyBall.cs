/*
 * A physics ball the player can drag and throw. While a touch holds it, FixedUpdate steers its
 * velocity toward the touch with gravity and the bounce material turned off, and Update pans the
 * camera near the screen edges. On release, the velocity is capped and gravity and the material
 * come back. Hitting a "Bottom" object zeroes the z velocity and restores the previous step's z.
 * Hitting an animal notifies it and can knock the ball away. Start registers the ball as
 * World.instance.ball.
 */
using UnityEngine;

public class ToyBall : MonoBehaviour
{
    public Rigidbody rb;
    public Collider myCollider;
    public SphereCollider sphereCollider;
    public PhysicMaterial pMat;
    public Transform pivotTransform;
    public float offsetY;
    public bool offset;

    private DorvaraTouch touch;
    private bool dragging;
    /// <summary>
    /// Recorded at the start of each FixedUpdate, so collision handlers can put the ball back on
    /// the depth it had before the contact.
    /// </summary>
    private float lastZ = 0;
    public float interestTimer;
    public float impulse = 2.0f;
    public float maxThrowVelocity = 12f;

    // Start is called before the first frame update
    void Start()
    {
        World.instance.ball = this;
    }

    public virtual void OnTouch(DorvaraTouch _touch)
    {
        touch = _touch;
        dragging = true;
        rb.useGravity = false;

        myCollider.sharedMaterial = null;
        // Starts at 5 s on each grab, and Update counts it down only while the ball is not being
        // dragged.
        interestTimer = 5f;

        // In offset mode, grabbing moves the collider centre and pivot to the origin and shifts
        // the object up by offsetY. Release reverses all three, so every grab must pair with a
        // release or the shift would build up.
        if (offset)
        {
            if (sphereCollider != null)
                sphereCollider.center = Vector3.zero;
            pivotTransform.localPosition = Vector3.zero;
            transform.position += transform.up * offsetY;
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        if (dragging)
            return;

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

    private void OnCollisionEnter(Collision collision)
    {
        if (dragging)
            return;
        SoundController.instance.PlaySound(Sounds.BallHit, collision.relativeVelocity.magnitude / 15f, false, 0, 0);
        if (collision.gameObject.CompareTag("Bottom"))
        {
            Vector3 vel = rb.velocity;
            vel.z = 0;
            rb.velocity = vel;
            Vector3 pos = rb.position;
            pos.z = lastZ;
            
            rb.position = pos;

        }
        else if (collision.gameObject.CompareTag("Animal"))
        {
            AnimalBehaviour otherAnimal = collision.gameObject.GetComponent<AnimalBehaviour>();
            otherAnimal.AnimalCollision();

            if (otherAnimal.interestedInBall)
                rb.AddForce(collision.contacts[0].normal * impulse + Vector3.up * (impulse * 0.5f), ForceMode.Impulse);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (dragging)
        {
            if (touch.touch.position.x > Screen.width - 128f)
            {
                // The pan strength grows from 0 at 128 px from the edge to 1 at the edge. At 64 px
                // from the right edge, mult is 0.5, so the camera moves 8 units per second times
                // deltaTime.
                float mult = (touch.touch.position.x - (Screen.width - 128f)) / 128f;
                World.instance.camMovement.MovePosition(Time.deltaTime * 16f * mult);
            }
            else if (touch.touch.position.x < 128f)
            {
                float mult = (128f - touch.touch.position.x) / 128f;
                World.instance.camMovement.MovePosition(-Time.deltaTime * 16f * mult);
            }

            if (touch.touch.phase == TouchPhase.Ended || touch.touch.phase == TouchPhase.Canceled)
            {
                touch = null;
                dragging = false;

                // Keeps the direction and clamps the speed. A release at speed 20 leaves at 12
                // with the default maxThrowVelocity.
                rb.velocity = rb.velocity.normalized * Mathf.Min(rb.velocity.magnitude, maxThrowVelocity);
                rb.useGravity = true;
                myCollider.sharedMaterial = pMat;


                if (offset)
                {
                    if(sphereCollider != null)
                    sphereCollider.center = Vector3.up * offsetY;
                    pivotTransform.localPosition = Vector3.up * offsetY;
                    transform.position -= transform.up * offsetY;
                }
            }
        }
        else
        {
            if (interestTimer > 0)
                interestTimer -= Time.deltaTime;
        }
    }

    private void FixedUpdate()
    {
        lastZ = rb.position.z;
        if (dragging)
        {
            Vector3 pos = touch.pos;
            pos.z = transform.position.z;
            Vector3 dif = pos - transform.position;
            // Velocity is 20 times the gap to the touch, so the ball moves faster the farther it
            // lags behind the finger.
            rb.velocity = dif * 20;
        }
    }
}
