/*
 * A cannon toy that holds its animal after equipping until the player drags on it. The drag aims
 * the barrel, and releasing fires the animal with an impulse along the barrel. BeginRemove does
 * nothing here, so the timed removal in EquipedUpdate has no effect, and the animal leaves only
 * when the touch ends.
 */
using System;
using UnityEngine;

public class ToyCannon : ToyBase
{
	public CannonStates cannonState;

	private DorvaraTouch touch;

	private bool dragging;

	public Transform pokeTransform;

	public Transform pivotRotTransform;

	public float shootForce;

	private Vector2 lastDragPos;

	private float rotationVelocity;

	private float targetRotation;

	private float maxRotation = 60f;

	public float dragMultiplier = 4f;

	private Vector3 eulerAngle;

	public GameObject shootFx;

	public Transform fakePivot;

	public override void Awake() {
		base.Awake();
	}

	private void Start() {
	}

	/// <summary>
	/// Replaces the base EndRemove instead of calling it. It restores the animal's physics, sets it
	/// MidAir, and launches it with shootForce along pivotRotTransform.up.
	/// </summary>
	public override void EndRemove() {
		if (this.shootFx != null) {
			Instantiate(this.shootFx, this.toySnapPosition);
		}
		if (this.useHoverFeedback) {
			this.hoverFeedback.canHover = true;
			this.hoverFeedback.GetComponent<Collider2D>().enabled = true;
		}
		this.cannonState = CannonStates.Idle;
		this.state = ToyState.Removed;
		this.animal = this.animalGameObject.GetComponent<AnimalBehaviour>();
		this.animalGameObject.transform.SetParent(World.instance.gameParent, true);
		this.animalGameObject.transform.eulerAngles = Vector3.zero;
		if (this.animal != null) {
			this.animal.SetState(AnimalState.MidAir, false);
			this.animal.coolDownTimer.StartTimer(gameObject, float.NaN);
		}
		this.animalGameObject.GetComponent<SphereCollider>().enabled = true;
		Rigidbody animalBody = this.animalGameObject.GetComponent<Rigidbody>();
		animalBody.useGravity = true;
		animalBody.isKinematic = false;
		// An angle of exactly zero is turned into 0.5 degrees before the impulse is applied.
		if (this.pivotRotTransform.eulerAngles.z == 0f) {
			this.pivotRotTransform.eulerAngles = new Vector3(0f, 0f, 0.5f);
		}
		animalBody.AddForce(this.pivotRotTransform.up * this.shootForce, ForceMode.Impulse);
		this.animalGameObject = null;
		this.animal = null;
		SoundController.instance.PlaySound(Sounds.CannonShoot, 1f, false, 0f, 0f);
	}

	public override void BeginRemove() {
	}

	public override void BeginEquip(GameObject obj) {
		base.BeginEquip(obj);
		this.animalGameObject.transform.SetParent(transform, true);
	}

	/// <summary>
	/// Aiming starts only while loaded and while the camera is not being dragged.
	/// </summary>
	public override void OnTouch(DorvaraTouch _touch) {
		base.OnTouch(_touch);
		if (this.animal == null || InputManager.instance.camMov.dragging) {
			return;
		}
		this.touch = _touch;
		this.dragging = true;
		this.lastDragPos = this.touch.pos;
	}

	public override void EndEquip() {
		base.EndEquip();
		this.cannonState = CannonStates.Ready;
	}

	public override void Update() {
		base.Update();
	}

	public override void EquipedUpdate() {
		base.EquipedUpdate();
		if (this.dragging) {
			if (this.touch.touch.phase == TouchPhase.Ended) {
				this.dragging = false;
				this.EndRemove();
			} else {
				// The x offset is clamped to ±1 and the y offset to 0.8–5, so the barrel always
				// points upward. A touch 3 right and 0.2 above gives (1, 0.8), about 51 degrees
				// right of vertical. fakePivot turns this into the target angle, and the barrel
				// eases toward it.
				Vector2 dragOffset = new Vector2(this.touch.pos.x - this.pivotRotTransform.position.x, this.touch.pos.y - this.pivotRotTransform.position.y);
				Vector2 aimDirection = new Vector2(Mathf.Clamp(dragOffset.x, -1f, 1f), Mathf.Clamp(dragOffset.y, 0.8f, 5f));
				this.fakePivot.up = aimDirection;
				this.pivotRotTransform.eulerAngles = new Vector3(0f, 0f, Mathf.SmoothDampAngle(this.pivotRotTransform.eulerAngles.z, this.fakePivot.eulerAngles.z, ref this.rotationVelocity, this.smoothTime));
				// The animal is pinned to the snap point each frame so it follows the moving
				// barrel.
				this.animalGameObject.transform.position = this.toySnapPosition.position;
				this.animalGameObject.transform.rotation = this.toySnapPosition.rotation;
			}
		}
	}
}
