/*
 * Animates one obstacle of the jumper game. Start gives it random shader values and a random spin,
 * picks its speed from moveSpeed, and starts an endless iTween ping-pong sweep across the screen
 * that calls FlipObject at each end. Update then bobs balloons or spins meteors every frame.
 */
using System;
using UnityEngine;

public partial class JumperObstacle : MonoBehaviour
{
	private void Start()
	{
		if (this.meshRenderer)
		{
			// Reading material gives this renderer its own copy, so each obstacle gets its own
			// random wind values.
			Material material = this.meshRenderer.material;
			material.SetFloat("_windSpeed", UnityEngine.Random.Range(10f, 20f));
			material.SetFloat("_Curves", UnityEngine.Random.Range(2f, 3.2f));
		}
		this.cosTime = 0f;
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			this.direction = Direction.Left;
		}
		else
		{
			this.direction = Direction.Right;
		}
		this.rotationSpeed = UnityEngine.Random.Range(0.5f, 1.5f);
		float speed;
		switch (this.moveSpeed)
		{
		case JumperMoveSpeeds.Slow:
			speed = this.slowSpeed;
			break;
		case JumperMoveSpeeds.Normal:
			speed = this.normalSpeed;
			break;
		case JumperMoveSpeeds.Fast:
			speed = this.fastSpeed;
			break;
		default:
			speed = this.normalSpeed;
			break;
		}
		Vector3 amount;
		// An obstacle right of x = 0 sweeps by leftObstacleSpawn × 2. One on the left is mirrored
		// first so it faces its travel, then sweeps by rightObstacleSpawn × 2.
		if (transform.position.x > 0f)
		{
			amount = new Vector3(JumperControllerV2.instance.leftObstacleSpawn * 2f, 0f, 0f);
		}
		else
		{
			amount = new Vector3(JumperControllerV2.instance.rightObstacleSpawn * 2f, 0f, 0f);
			transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y);
		}
		iTween.MoveBy(gameObject, iTween.Hash(new object[]
		{
			"amount",
			amount,
			"speed",
			speed,
			"easetype",
			iTween.EaseType.easeInSine,
			"looptype",
			iTween.LoopType.pingPong,
			"oncomplete",
			"FlipObject"
		}));
	}

	private void Update()
	{
		switch (this.obstacleType)
		{
		case JumperObstacleType.Balloon:
			// Adds cos(t) × 0.0075 each frame, so the balloon drifts up and down around where it
			// started.
			transform.position = new Vector3(transform.position.x, transform.position.y + Mathf.Cos(this.cosTime) * 0.0075f, transform.position.z);
			this.cosTime += Time.deltaTime;
			break;
		case JumperObstacleType.Meteor:
			switch (this.direction)
			{
			case Direction.Right:
				// Turns rotationSpeed degrees per frame (0.5 to 1.5) in the direction picked in
				// Start.
				this.pivot.transform.Rotate(Vector3.forward, this.rotationSpeed);
				break;
			case Direction.Left:
				this.pivot.transform.Rotate(Vector3.back, this.rotationSpeed);
				break;
			}
			break;
		}
	}

	private void FlipObject()
	{
		transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y);
	}

	public GameObject particlePrefab;

	public JumperMoveSpeeds moveSpeed = JumperMoveSpeeds.Normal;

	private float fastSpeed = 5.5f;

	private float normalSpeed = 5f;

	private float slowSpeed = 4f;

	private float rotationSpeed = 1f;

	public JumperObstacleType obstacleType;

	public MeshRenderer meshRenderer;

	public GameObject pivot;

	private float cosTime;

	private Direction direction;
}
