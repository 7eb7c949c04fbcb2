/*
 * A physics box that the player drags by touch: FixedUpdate pulls it toward the finger, and Update
 * scrolls the camera near the screen edges. When it lands on a walking animal, it arcs onto the
 * animal and rides it for 5 s, then arcs back down to the ground and restores its physics.
 * onTimer, snap and jumpTime together track the ride phase.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class ToyBox : MonoBehaviour
{
	public Rigidbody rb;

	public Collider myCollider;

	public Transform pivotTransform;

	private DorvaraTouch touch;

	private bool dragging;

	public float jumpHeight;

	private float jumpTime;

	private Vector3 startPos;

	public float smoothTime;

	private float smoothAngleVelocity;

	private bool onAnimal;

	private bool snap;

	public Vector3 offset = default(Vector3);

	public AnimalBehaviour animal;

	private float onTimer;

	private bool playedRemoveSound;

	/// <summary>
	/// While riding, a touch speeds the animal up by a random 1.5 to 2.5 times its moveForce. The
	/// animation speed goes up by 1.2 times that, so 2 gives 2.4. Otherwise the touch starts a drag
	/// with gravity off and the physics material cleared.
	/// </summary>
	public virtual void OnTouch(DorvaraTouch _touch) {
		if (this.onAnimal) {
			float speedFactor = UnityEngine.Random.Range(1.5f, 2.5f);
			this.animal.runForce = this.animal.moveForce * speedFactor;
			this.animal.animList.TrackMovement.setTimeScale(speedFactor * 1.2f);
		} else {
			this.touch = _touch;
			this.dragging = true;
			this.rb.useGravity = false;
			this.myCollider.sharedMaterial = null;
		}
	}

	/// <summary>
	/// Unlike ToyBase, the arc starts at _startPos and jumpTime resets itself on completion. The
	/// callback fires at most once per arc, from jumpTime 0.6.
	/// </summary>
	public bool AnimateFromTo(Vector3 _startPos, Vector3 _endPos, UnityAction _callback, float rotation = 0f) {
		this.jumpTime += Time.deltaTime * 1.5f;
		transform.position = World.Parabola(_startPos, _endPos, this.jumpHeight, this.jumpTime);
		transform.eulerAngles = new Vector3(0f, 0f, Mathf.SmoothDampAngle(transform.eulerAngles.z, rotation, ref this.smoothAngleVelocity, this.smoothTime));
		if (this.jumpTime >= 0.6f && _callback != null && !this.playedRemoveSound) {
			this.playedRemoveSound = true;
			_callback();
		}
		if (this.jumpTime >= 1f) {
			this.playedRemoveSound = false;
			this.jumpTime = 0f;
			return true;
		}
		return false;
	}

	private void OnCollisionEnter(Collision collision) {
		if (this.dragging) {
			return;
		}
		// The drop volume scales with impact speed, so a relative speed of 20 gives 0.5.
		SoundController.instance.PlaySound(Sounds.BoxDrop, collision.relativeVelocity.magnitude / 40f, false, 0f, 0f);
		if (collision.gameObject.CompareTag("Animal")) {
			AnimalBehaviour otherAnimal = collision.gameObject.GetComponent<AnimalBehaviour>();
			if (!otherAnimal.CanUseObject(gameObject)) {
				return;
			}
			// Only a walking animal picks up the box. That animal gets a 60 s cooldown for this
			// object.
			if (otherAnimal.state == AnimalState.Walking) {
				SoundController.instance.PlaySound(Sounds.ToyBoxPickup, 1f, true, transform.position.x, 0f);
				this.onAnimal = true;
				this.animal = otherAnimal;
				this.onTimer = 5f;
				this.rb.isKinematic = true;
				this.rb.useGravity = false;
				this.myCollider.enabled = false;
				otherAnimal.coolDownTimer.StartTimer(gameObject, 60f);
				this.startPos = transform.position;
			}
		}
	}

	/// <summary>
	/// While riding, the box arcs onto the animal and then follows it, flipped 180 degrees. When
	/// onTimer reaches zero, startPos is recorded as the start of the drop arc.
	/// </summary>
	private void Update() {
		if (!this.dragging) {
			if (this.onAnimal) {
				if (this.onTimer > 0f) {
					this.onTimer -= Time.deltaTime;
					if (this.onTimer <= 0f) {
						this.startPos = transform.position;
					}
				}
				if (this.onTimer > 0f) {
					if (this.snap) {
						transform.position = this.animal.transform.position + this.offset;
						transform.rotation = Quaternion.Euler(0f, 0f, 180f);
					} else if (this.AnimateFromTo(this.startPos, this.animal.transform.position + this.offset, null, 180f)) {
						this.snap = true;
					}
				} else {
					Vector3 position = transform.position;
					// The drop target is the ground beneath the box, pulled 0.15 toward the camera
					// when the animal is inside a toy.
					if (this.animal.state == AnimalState.InToy) {
						position.z -= 0.15f;
					}
					position.y = World.instance.GetYFromZ(position.z);
					if (this.AnimateFromTo(this.startPos, position, this.PlayRemoveSound, 0f)) {
						this.onAnimal = false;
						this.snap = false;
						this.rb.isKinematic = false;
						this.rb.useGravity = true;
						this.myCollider.enabled = true;
						transform.rotation = Quaternion.identity;
					}
				}
			}
			return;
		}
		// Edge strips 128 pixels wide scroll the camera in proportion to how deep the finger is.
		// For example, 64 px into the right strip gives a multiplier of 0.5, or 8 units per
		// second.
		if (this.touch.touch.position.x > Screen.width - 128f) {
			float mult = (this.touch.touch.position.x - (Screen.width - 128f)) / 128f;
			World.instance.camMovement.MovePosition(Time.deltaTime * 16f * mult);
		} else if (this.touch.touch.position.x < 128f) {
			float mult = (128f - this.touch.touch.position.x) / 128f;
			World.instance.camMovement.MovePosition(-Time.deltaTime * 16f * mult);
		}
		if (this.touch.touch.phase == TouchPhase.Ended || this.touch.touch.phase == TouchPhase.Canceled) {
			this.touch = null;
			this.dragging = false;
			this.rb.useGravity = true;
		}
	}

	private void PlayRemoveSound() {
		SoundController.instance.PlaySound(Sounds.ToyBoxDrop, 1f, true, transform.position.x, 0f);
	}

	private void FixedUpdate() {
		if (!this.dragging) {
			return;
		}
		// The box is kept at its own depth and given a velocity of 20 times its offset from the
		// finger.
		Vector3 pos = this.touch.pos;
		pos.z = transform.position.z;
		Vector3 dif = pos - transform.position;
		this.rb.velocity = dif * 20f;
	}
}
