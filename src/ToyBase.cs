/*
 * Runs a toy's per-frame state machine, which Update dispatches: Empty, Equipping, Equipped,
 * Removing, Removed, then back to Empty. A collision with an eligible animal, or a direct EquipToy
 * call, makes the animal kinematic and sends it along a parabola onto toySnapPosition. The
 * jumpState sub-state sequences the squat, in-air and landing animations during that jump. Once
 * Equipped, equipedTimer counts up to timeInToy and then BeginRemove sends the animal back to its
 * recorded ground point. EndRemove restores the animal's physics and walking state. Subclasses
 * change the toy by overriding the Begin and End hooks and the per-state updates.
 */
using System;
using UnityEngine;

public class ToyBase : MonoBehaviour
{
	public ToyType toy_type;

	public float jumpSpeed = 1f;

	public float jumpHeight = 2f;

	public float timeInToy = 5f;

	public Transform toySnapPosition;

	[HideInInspector]
	public float jumpTime;

	[HideInInspector]
	public Vector3 startPos;

	public bool freezeRotation;

	public ToyState state;

	public EquipType equipType;

	public float equipedTimer;

	[HideInInspector]
	public float coolDownTimer;

	public int zOrderInToy = 2;

	public Vector3 beginPos;

	[HideInInspector]
	public AnimalBehaviour animal;

	[HideInInspector]
	public GameObject animalGameObject;

	[HideInInspector]
	public GameObject spineObject;

	public bool playEquipLand = true;

	[HideInInspector]
	public int clickCounter;

	public float coolDownTime = 5f;

	public float smoothTime;

	[HideInInspector]
	public float smoothAngleVelocity;

	public SpineAnimationsController animController;

	public Animator animator;

	private AnimalJumpState jumpState;

	public Collider myCollider;

	[HideInInspector]
	public Spine.TrackEntry animationTrack;

	[HideInInspector]
	public bool jump;

	public bool useHoverFeedback = true;

	public HoverFeedback hoverFeedback;

	/// <summary>
	/// Every toy starts Empty, so it can accept an animal. jumpState starts InAir.
	/// </summary>
	public virtual void Awake() {
		this.state = ToyState.Empty;
		this.jumpState = AnimalJumpState.InAir;
	}

	public virtual void BeginToyAnimation() {
	}

	public virtual void StopToyAnimation() {
	}

	/// <summary>
	/// Equipping goes ahead only when the toy is Empty, the animal exists and can interact, and the
	/// animal may use this object. An animal in GetBackUp is force-equipped with no squat jump.
	/// Otherwise the caller's jump value stands. The animal is told about the toy before BeginEquip
	/// moves it.
	/// </summary>
	public virtual void EquipToy(AnimalBehaviour animal, bool selfEquipped = false) {
		if (this.state != ToyState.Empty) {
			return;
		}
		if (animal == null) {
			return;
		}
		if (!animal.CanInteract()) {
			return;
		}
		if (!animal.CanUseObject(gameObject)) {
			return;
		}
		this.animal = animal;
		this.equipType = EquipType.Auto;
		if (animal.state == AnimalState.GetBackUp) {
			this.equipType = EquipType.Force;
			this.jump = false;
		}
		animal.UseToy(this);
		this.BeginEquip(animal.gameObject);
	}

	public virtual void BeginEquip(GameObject obj) {
		this.animalGameObject = obj;
		// The animal is made kinematic so physics does not fight the scripted parabola that moves
		// it each frame.
		this.animalGameObject.transform.rotation = Quaternion.identity;
		this.animalGameObject.GetComponent<Rigidbody>().isKinematic = true;
		this.animalGameObject.GetComponent<AnimalBehaviour>().activeToy = this;
		// beginPos is where Removing lands the animal. Its height is snapped to the ground height
		// that World gives for its depth z.
		this.beginPos = obj.transform.position;
		this.beginPos.y = World.instance.GetYFromZ(this.beginPos.z);
		this.startPos = this.animalGameObject.transform.position;
		// A jumpTime of zero makes AnimateFromTo play the jump sound on the first frame of the
		// arc.
		this.jumpTime = 0f;
		this.jumpState = AnimalJumpState.Start;
		this.animal.animList.TrackMovement.setTimeScale(2f);
		// With jump set, a non-looping Squat plays first, and the Start state waits for that track
		// to complete before the in-air loop.
		if (this.jump) {
			this.animationTrack = this.animal.animController.PlayAni(this.animal.animList.Squat, false);
			this.jumpState = AnimalJumpState.Start;
		}
		this.state = ToyState.Equipping;
		if (this.hoverFeedback != null) {
			this.hoverFeedback.canHover = false;
		}
	}

	public virtual void JumpEnded() {
	}

	/// <summary>
	/// Runs each frame while Equipping. Start moves to InAir once any tracked squat has completed.
	/// InAir moves the animal along the arc, and from jumpTime 0.85 it queues a landing Squat if
	/// playEquipLand is set. When the arc finishes, the animal snaps to the target and the
	/// JumpEnded hook runs. End waits for the landing track, then calls EndEquip.
	/// </summary>
	public void Equiping() {
		switch (this.jumpState) {
		case AnimalJumpState.Start:
			if (this.animationTrack != null) {
				if (this.animationTrack.IsComplete) {
					this.animal.animController.PlayAni(this.animal.animList.InTheAir, true);
					this.animationTrack = null;
					this.jumpState = AnimalJumpState.InAir;
				}
			} else {
				this.animal.animController.PlayAni(this.animal.animList.InTheAir, true);
				this.jumpState = AnimalJumpState.InAir;
			}
			break;
		case AnimalJumpState.InAir: {
			Vector3 position = this.toySnapPosition.position;
			if (this.playEquipLand && this.animationTrack == null && this.jumpTime >= 0.85f) {
				this.animationTrack = this.animal.animController.PlayAni(this.animal.animList.Squat, false);
			}
			if (this.AnimateFromTo(this.animalGameObject.transform.position, position, this.toySnapPosition.eulerAngles.z)) {
				this.animalGameObject.transform.position = position;
				this.jumpState = AnimalJumpState.End;
				this.JumpEnded();
			}
			break;
		}
		case AnimalJumpState.End:
			if (this.animationTrack != null && this.animationTrack.Animation != null && this.animationTrack.Animation.Name != "<none>") {
				if (this.animationTrack.IsComplete) {
					this.animationTrack = null;
					this.EndEquip();
				}
			} else {
				this.EndEquip();
			}
			break;
		}
	}

	/// <summary>
	/// The arc always starts from the startPos field, recorded by BeginEquip or BeginRemove.
	/// jumpTime is the arc fraction. The z rotation eases toward the target with SmoothDampAngle,
	/// using 0 if freezeRotation is set. Returns true once the arc is complete.
	/// </summary>
	public bool AnimateFromTo(Vector3 _startPos, Vector3 _endPos, float rotation = 0f) {
		if (this.freezeRotation) {
			rotation = 0f;
		}
		if (this.jumpTime <= 0f) {
			SoundController.instance.PlaySound(Sounds.AnimalJump, 2f, true, transform.position.x, 0f);
		}
		// jumpTime grows by 1.5 per second, so a full arc takes about 0.67 s. At 60 fps each frame
		// adds about 0.025, which is about 40 frames.
		this.jumpTime += Time.deltaTime * 1.5f;
		this.animalGameObject.transform.position = World.Parabola(this.startPos, _endPos, this.jumpHeight, this.jumpTime);
		this.animalGameObject.transform.eulerAngles = new Vector3(0f, 0f, Mathf.SmoothDampAngle(this.animalGameObject.transform.eulerAngles.z, rotation, ref this.smoothAngleVelocity, this.smoothTime));
		if (this.jumpTime >= 1f) {
			SoundController.instance.PlaySound(Sounds.AnimalDrop, 1f, true, transform.position.x, 0f);
		}
		return this.jumpTime >= 1f;
	}

	/// <summary>
	/// With useHoverFeedback, hoverFeedback must be assigned, because its collider is disabled
	/// without a null check. Switching to Equipped hands per-frame control to EquipedUpdate.
	/// </summary>
	public virtual void EndEquip() {
		if (this.useHoverFeedback) {
			this.hoverFeedback.GetComponent<Collider2D>().enabled = false;
		}
		this.animal.animController.PlayRandomAni(this.animal.animList.actionClickEmotions, false);
		this.animal.animController.AddToPlaySequence(this.animal.animList.Neutral, true, 0f, 1f);
		this.animal.animController.PlayAni(this.animal.animList.Idle, true);
		this.state = ToyState.Equipped;
	}

	/// <summary>
	/// Tracks are cleared before the squat so leftover emotion or movement animations do not
	/// override it. The return arc starts from the animal's current position. jump decides whether
	/// Start waits for the squat.
	/// </summary>
	public virtual void BeginRemove() {
		this.animal.animController.ResetTrack(this.animal.animList.TrackEmotion);
		this.animal.animController.ResetTrack(this.animal.animList.TrackMovement);
		this.animationTrack = this.animal.animController.PlayAni(this.animal.animList.Squat, false);
		this.startPos = this.animalGameObject.transform.position;
		this.jumpTime = 0f;
		if (this.jump) {
			this.jumpState = AnimalJumpState.Start;
		} else {
			this.jumpState = AnimalJumpState.InAir;
		}
		this.state = ToyState.Removing;
	}

	/// <summary>
	/// Mirrors Equiping, but aims at beginPos with zero rotation. The landing squat is queued at
	/// jumpTime 0.85 whatever playEquipLand is. jumpState returns to InAir after EndRemove.
	/// </summary>
	public virtual void Removing() {
		switch (this.jumpState) {
		case AnimalJumpState.Start:
			if (this.animationTrack != null) {
				if (this.animationTrack.IsComplete) {
					this.jumpState = AnimalJumpState.InAir;
					this.animal.animController.PlayAni(this.animal.animList.InTheAir, true);
					this.animationTrack = null;
				}
			} else {
				this.jumpState = AnimalJumpState.InAir;
				this.animal.animController.PlayAni(this.animal.animList.InTheAir, true);
			}
			break;
		case AnimalJumpState.InAir:
			if (this.animationTrack == null && this.jumpTime >= 0.85f) {
				this.animationTrack = this.animal.animController.PlayAni(this.animal.animList.Squat, false);
			}
			if (this.AnimateFromTo(this.animalGameObject.transform.position, this.beginPos, 0f)) {
				this.animalGameObject.transform.position = this.beginPos;
				this.jumpState = AnimalJumpState.End;
			}
			break;
		case AnimalJumpState.End:
			if (this.animationTrack != null) {
				if (this.animationTrack.IsComplete) {
					this.animationTrack = null;
					this.EndRemove();
					this.jumpState = AnimalJumpState.InAir;
				}
			} else {
				this.EndRemove();
				this.jumpState = AnimalJumpState.InAir;
			}
			break;
		}
	}

	public virtual void EndRemove() {
		if (this.useHoverFeedback) {
			this.hoverFeedback.GetComponent<Collider2D>().enabled = true;
		}
		this.jump = false;
		this.state = ToyState.Removed;
		// The AnimalBehaviour is read again from animalGameObject before both references are
		// cleared at the end. Any override must use the animal before calling this base.
		this.animal = this.animalGameObject.GetComponent<AnimalBehaviour>();
		this.animalGameObject.transform.eulerAngles = Vector3.zero;
		if (this.animal != null) {
			this.animal.SetState(AnimalState.Walking, false);
			// The cooldown stops the animal from re-entering a toy at once. NaN is passed as the
			// duration.
			this.animal.coolDownTimer.StartTimer(gameObject, float.NaN);
		}
		this.animalGameObject.GetComponent<SphereCollider>().enabled = true;
		this.animalGameObject.GetComponent<Rigidbody>().useGravity = true;
		this.animalGameObject.GetComponent<Rigidbody>().isKinematic = false;
		this.animalGameObject = null;
		this.animal = null;
		if (this.hoverFeedback != null) {
			this.hoverFeedback.canHover = true;
		}
	}

	public void SetEmpty() {
		this.state = ToyState.Empty;
	}

	/// <summary>
	/// For example, with timeInToy 5 the removal starts after 5 s while Equipped. The timer is
	/// zeroed after BeginRemove, so an override that does nothing still restarts the count.
	/// </summary>
	public virtual void EquipedUpdate() {
		this.equipedTimer += Time.deltaTime;
		if (this.equipedTimer >= this.timeInToy) {
			this.BeginRemove();
			this.equipedTimer = 0f;
		}
	}

	/// <summary>
	/// Removed lasts a single frame, and the next Update makes the toy Empty and available again.
	/// </summary>
	public virtual void RemovedUpdate() {
		this.SetEmpty();
	}

	/// <summary>
	/// Empty has no case, so an idle toy does nothing each frame.
	/// </summary>
	public virtual void Update() {
		switch (this.state) {
		case ToyState.Equipping:
			this.Equiping();
			break;
		case ToyState.Equipped:
			this.EquipedUpdate();
			break;
		case ToyState.Removed:
			this.RemovedUpdate();
			break;
		case ToyState.Removing:
			this.Removing();
			break;
		}
	}

	/// <summary>
	/// An occupied toy spawns interaction effects 0.6 units above the animal. An empty one passes
	/// the touch to hover feedback, if enabled.
	/// </summary>
	public virtual void OnTouch(DorvaraTouch _touch) {
		if (this.animal != null) {
			GameObject interactFX = Instantiate(World.instance.toyInteractFX);
			Vector3 position = this.animal.transform.position;
			position.y += 0.6f;
			interactFX.transform.position = position;
		} else if (this.useHoverFeedback) {
			this.hoverFeedback.hoverTouch = _touch;
			this.hoverFeedback.hovering = true;
			this.hoverFeedback.hoveringTouch = true;
		}
	}

	/// <summary>
	/// Ignores non-animals, animals that are busy, strong-swiped or dragged, and collisions while
	/// the toy is occupied. An animal getting back up is equipped without the squat jump.
	/// </summary>
	public virtual void OnCollisionEnter(Collision other) {
		AnimalBehaviour otherAnimal = other.gameObject.GetComponent<AnimalBehaviour>();
		if (otherAnimal == null) {
			return;
		}
		if (otherAnimal.state == AnimalState.InToy) {
			return;
		}
		if (otherAnimal.state == AnimalState.InPod) {
			return;
		}
		if (otherAnimal.state == AnimalState.WaitingForFood) {
			return;
		}
		if (otherAnimal.interact_type == InteractionTypes.StrongSwipe) {
			return;
		}
		if (otherAnimal.state == AnimalState.Dragging) {
			return;
		}
		if (this.state != ToyState.Empty) {
			return;
		}
		if (otherAnimal.state == AnimalState.GetBackUp) {
			this.jump = false;
		} else {
			this.jump = true;
		}
		this.EquipToy(otherAnimal, true);
	}

	/// <summary>
	/// Same filters as OnCollisionEnter, so an animal that becomes eligible while still touching
	/// gets equipped. jump is set to true here, but EquipToy clears it again for an animal in
	/// GetBackUp.
	/// </summary>
	public virtual void OnCollisionStay(Collision collision) {
		AnimalBehaviour otherAnimal = collision.gameObject.GetComponent<AnimalBehaviour>();
		if (otherAnimal == null) {
			return;
		}
		if (otherAnimal.state == AnimalState.InToy) {
			return;
		}
		if (otherAnimal.state == AnimalState.InPod) {
			return;
		}
		if (otherAnimal.state == AnimalState.WaitingForFood) {
			return;
		}
		if (otherAnimal.state == AnimalState.Dragging) {
			return;
		}
		if (otherAnimal.interact_type == InteractionTypes.StrongSwipe) {
			return;
		}
		if (this.state != ToyState.Empty) {
			return;
		}
		this.jump = true;
		this.EquipToy(otherAnimal, true);
	}
}
