/*
 * Runs the player. A Rigidbody2D is pushed right every physics step, and holding the mouse button
 * adds jumpForce on the ground or diveForce in the air. bodyTransform is detached and interpolated
 * toward the body, and the camera follows it and widens with height. A head-on impact sets
 * gameOver, and after that a click reloads scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour {
	public Transform bodyTransform;
    public Vector3 previousPosition;

	public Rigidbody2D body;
	public Rigidbody2D hook;
	public SpringJoint2D hookJoint;

	public Camera cam;

	public LineRenderer line;

	public LayerMask maskGround;

	private bool hookThrown;

	public float runForce;
	public Vector2 jumpForce;
	public Vector2 diveForce;

	public float hookForce = 1f;
	public float pullSpeed = 2f;

	public float camOffset = 10;

	private bool gameOver;

	Vector2 lastVel;

	void OnCollisionEnter2D(Collision2D collision){
		if (lastVel.magnitude < 20) {
			return;
		}
		// lastVel comes from the last physics step. Above speed 20, a contact normal within about
		// 37 degrees of straight against the motion ends the game.
		if (Vector2.Dot (lastVel.normalized, collision.contacts [0].normal) < -0.8f) {
			gameOver = true;
		}
	}

	void Start() {
		//INDEPENDATE THE BODY'S VISUAL ELEMENT AND POSITION
		bodyTransform.SetParent (null);
	}

	void FixedUpdate() {
		lastVel = body.velocity;

        //TO AVOID ISSUES WITH TRANSFORM SNAPPING BETWEEN
        //STEPS, SAVE THE PREVIOUS LOCATION OF THE PLAYER/CAMERA
        bodyTransform.position = transform.position;
        previousPosition = bodyTransform.position; 
        body.AddForce (Vector3.right * runForce);
		if (Input.GetMouseButton (0)) {
			// The body counts as grounded when a circle of radius 0.9 just below it touches the
			// ground layer.
			if (Physics2D.OverlapCircle (transform.position + Vector3.down * 0.01f, 0.9f, maskGround)) {
				body.AddForce (jumpForce);
			} else {
				body.AddForce (diveForce);
			}
		}
	}

    void Update() {
        //USING THE PREVIOUS POSITION TO KEEP THE CAMERA SMOOTH
        float lerp = (Time.time-Time.fixedTime) / Time.fixedDeltaTime;
        bodyTransform.position = Vector3.Lerp(previousPosition, transform.position, lerp);

        if (gameOver)
        {
            if (Input.GetMouseButtonDown(0)) {
                SceneManager.LoadScene (0);
            }
            return;
        }

        MountainGenerator.instance.textScore.text = MountainGenerator.instance.score.ToString("0");
        Vector3 pos = bodyTransform.position;
		pos.z = -10;
		pos.y += camOffset;
		pos.y /= 1.6f;
		// At height 30 with camOffset 10 the size is 20 / 1.6 = 12.5, and below height 15 it stays
		// at 5 / 1.6.
		cam.orthographicSize = Mathf.Max (5f, bodyTransform.position.y - camOffset) / 1.6f;
		pos.x += cam.orthographicSize * cam.aspect * 0.8f;
		cam.transform.position = pos;
	}
}
