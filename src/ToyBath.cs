/*
 * A bath toy built on ToyBase: while equipped, the animal is parented to the bath and a sponge
 * with a Spine bubble animation appears. FixedUpdate poses the bubbles by applying that animation
 * at bubbleTimer rather than letting it play. Touches start the shower particles and loop sound
 * and hold equipedTimer at zero, so the bath lasts while the player interacts. Alternate touches
 * play Happy and then a hop, chained through iTween and coroutines. Releasing the touch starts a
 * countdown that stops the shower.
 */
using System.Collections;
using UnityEngine;
using Spine.Unity;
using Spine;

public class ToyBath : ToyBase
{
	public ParticleSystem showerParticles;

	public Transform jumpLocation;

	public ParticleSystem[] splashParticles;

	public BathSponge sponge;

	public float bubbleMultiplier = 0.33f;

	/// <summary>
	/// Countdown, in seconds, used after the touch is released. It is reset to
	/// interactionTimeAfterTouch (2 s) by each touch.
	/// </summary>
	private float interactionTimer;

	private float interactionTimeAfterTouch = 2f;

	private bool runEndTimer;

	private bool dragging;

	private float jumpUpDuration = 0.4f;

	private float jumpDownDuration = 0.5f;

	private bool canInteract = true;

	private bool playingHappyAnim;

	private DorvaraTouch touch;

	/// <summary>
	/// Event list handed to each Spine Apply call.
	/// </summary>
	private ExposedList<Spine.Event> events;

	/// <summary>
	/// Position in the bubble animation, kept between 0 and 2.5.
	/// </summary>
	private float bubbleTimer;

	/// <summary>
	/// Poses the sponge's bubbles at animation time 0 and hides the sponge until an animal is
	/// equipped.
	/// </summary>
	private void Start() {
		this.events = new ExposedList<Spine.Event>();
		this.sponge.GetBubbleAnimation().Apply(this.sponge.skeleton.Skeleton, 0f, 0f, false, this.events, 1f, MixBlend.Replace, MixDirection.In);
		this.sponge.gameObject.SetActive(false);
		this.interactionTimer = this.interactionTimeAfterTouch;
	}

	public override void BeginEquip(GameObject obj) {
		this.ResetBubblesToSponge();
		// Parenting must follow base.BeginEquip, which assigns animalGameObject.
		base.BeginEquip(obj);
		this.animalGameObject.transform.SetParent(transform, true);
		StartCoroutine(PlayBathEquipSound(0.7f));
	}

	private IEnumerator PlayBathEquipSound(float _delay) {
		yield return new WaitForSeconds(_delay);
		SoundController.instance.PlaySound(SoundController.instance.sounds[75].clips, true, transform.position.x);
	}

	/// <summary>
	/// The animal is moved back under the game parent before base.EndRemove clears animal and
	/// animalGameObject.
	/// </summary>
	public override void EndRemove() {
		this.animalGameObject.transform.SetParent(World.instance.gameParent, true);
		this.animalGameObject.transform.eulerAngles = Vector3.zero;
		this.animal.mindBubble.Show(5, 1.5f, false);
		base.EndRemove();
	}

	private void EndBathBubbles() {
		this.sponge.bubbleState = AnimalBubbleState.Decreasing;
	}

	public bool IsInteractable() {
		return this.canInteract;
	}

	/// <summary>
	/// During a hop, canInteract is false and removal is skipped. Base EquipedUpdate still zeroes
	/// equipedTimer, so the exit waits another full timeInToy.
	/// </summary>
	public override void BeginRemove() {
		if (this.canInteract) {
			this.sponge.ReturnToOrigin(true);
			this.sponge.gameObject.SetActive(false);
			base.BeginRemove();
			this.runEndTimer = false;
			this.interactionTimer = this.interactionTimeAfterTouch;
			this.showerParticles.Stop();
			this.EndBathBubbles();
			SoundController.instance.StopLoopSound(Sounds.BathLoop);
			SoundController.instance.PlaySound(SoundController.instance.sounds[76].clips, true, transform.position.x);
		}
	}

	public override void EndEquip() {
		this.canInteract = true;
		this.sponge.gameObject.SetActive(true);
		this.sponge.ScaleIn();
		base.EndEquip();
	}

	/// <summary>
	/// The touch restarts the shower and holds the stay timer. On an occupied, interactable bath,
	/// the first touch plays Happy and the next starts a hop, so touches alternate through
	/// playingHappyAnim.
	/// </summary>
	public override void OnTouch(DorvaraTouch _touch) {
		base.OnTouch(_touch);
		this.equipedTimer = 0f;
		this.runEndTimer = false;
		this.interactionTimer = this.interactionTimeAfterTouch;
		this.PlayShowerParticles();
		this.dragging = true;
		this.touch = _touch;
		if (this.animal != null && this.canInteract) {
			if (!this.playingHappyAnim) {
				this.animal.PlayAnimation(this.animal.animList.Happy, false);
				this.playingHappyAnim = true;
			} else {
				this.canInteract = false;
				// The upward tween lasts 0.4 s. ReturnFromJump waits 0.37 s, so the descent begins
				// just before the rise ends.
				iTween.MoveTo(this.animal.gameObject, iTween.Hash(
					"position", this.jumpLocation,
					"time", this.jumpUpDuration,
					"easetype", iTween.EaseType.easeOutCubic));
				StartCoroutine(this.ReturnFromJump());
				this.animal.PlayAnimation(this.animal.animList.InTheAir, false);
				this.animal.PlayAnimation(this.animal.animList.Neutral, false);
				this.playingHappyAnim = false;
			}
		}
	}

	public void PlayShowerParticles() {
		if (!this.showerParticles.isEmitting) {
			SoundController.instance.PlayLoopSound(Sounds.BathLoop, true, transform.position.x, 1f);
			this.showerParticles.Play();
		}
	}

	/// <summary>
	/// Waits 0.47 s, just under the 0.5 s descent, then restores Idle, allows interaction again,
	/// plays Happy, and fires every splash system.
	/// </summary>
	private IEnumerator OnJumpEnd() {
		yield return new WaitForSeconds(this.jumpDownDuration - 0.03f);
		if (this.animal) {
			this.animal.PlayAnimation(this.animal.animList.Idle, false);
			this.canInteract = true;
			this.animal.PlayAnimation(this.animal.animList.Happy, false);
			SoundController.instance.PlaySound(SoundController.instance.sounds[77].clips, true, this.transform.position.x);
			foreach (ParticleSystem system in this.splashParticles) {
				system.Play();
			}
		}
	}

	private IEnumerator ReturnFromJump() {
		yield return new WaitForSeconds(this.jumpUpDuration - 0.03f);
		if (this.animal) {
			iTween.MoveTo(this.animal.gameObject, iTween.Hash(
				"position", this.toySnapPosition,
				"time", this.jumpDownDuration,
				"easetype", iTween.EaseType.easeInCubic));
			StartCoroutine(this.OnJumpEnd());
		}
	}

	public void RunIteractionTimer(float _timerValue) {
		this.interactionTimer = _timerValue;
		this.runEndTimer = true;
	}

	/// <summary>
	/// Counts down only while runEndTimer is set. On expiry it adds 2 s to the timer and calls
	/// OnInteractionEnd once.
	/// </summary>
	private void InteractionEndCheck() {
		if (this.runEndTimer) {
			if (this.interactionTimer <= 0f) {
				this.interactionTimer += this.interactionTimeAfterTouch;
				this.runEndTimer = false;
				this.OnInteractionEnd();
			} else {
				this.interactionTimer -= Time.deltaTime;
			}
		}
	}

	public void OnInteractionEnd() {
		this.showerParticles.Stop();
		SoundController.instance.StopLoopSound(Sounds.BathLoop);
		if (this.animal) {
			this.animal.PlayAnimation(this.animal.animList.Neutral, false);
			this.animal.PlayAnimation(this.animal.animList.Idle, false);
		}
	}

	public void ResetInteractionTimer() {
		this.interactionTimer = this.interactionTimeAfterTouch;
		this.equipedTimer = 0f;
	}

	/// <summary>
	/// While a touch is held, equipedTimer stays at zero so the bath cannot time out. When the
	/// touch ends, the end countdown starts.
	/// </summary>
	public override void Update() {
		base.Update();
		this.InteractionEndCheck();
		if (this.dragging) {
			this.equipedTimer = 0f;
			if (this.touch.touch.phase == TouchPhase.Ended) {
				this.dragging = false;
				this.runEndTimer = true;
			}
		}
	}

	/// <summary>
	/// A running shower always drains bubbles. Growth runs at the default multiplier 0.33 per
	/// second, so filling from 0 to the 2.5 cap takes about 7.6 s, after which the state becomes
	/// Paused.
	/// </summary>
	private void FixedUpdate() {
		if (this.showerParticles.isEmitting) {
			this.sponge.bubbleState = AnimalBubbleState.Decreasing;
		}
		switch (this.sponge.bubbleState) {
		case AnimalBubbleState.Paused:
			// bubbles don't move
			this.sponge.GetBubbleAnimation().Apply(this.sponge.skeleton.Skeleton, 0f, bubbleTimer, false, this.events, 1f, MixBlend.Replace, MixDirection.In);
			break;
		case AnimalBubbleState.Increasing:
			this.bubbleTimer += Time.deltaTime * this.bubbleMultiplier;
			if (this.bubbleTimer >= 2.5f) {
				this.bubbleTimer = 2.5f;
				this.sponge.bubbleState = AnimalBubbleState.Paused;
			}
			else {
				this.sponge.GetBubbleAnimation().Apply(this.sponge.skeleton.Skeleton, 0f, bubbleTimer, false, this.events, 1f, MixBlend.Replace, MixDirection.In);
			}
			break;
		case AnimalBubbleState.Decreasing:
			this.bubbleTimer -= Time.deltaTime * this.bubbleMultiplier;
			// With an animal still present the timer just clamps at zero. Otherwise the bubble
			// skeleton is reset onto the sponge.
			if (this.bubbleTimer <= 0f) {
				if(this.animal)
					this.bubbleTimer = 0f;
				else
					this.ResetBubblesToSponge();
				this.sponge.bubbleState = AnimalBubbleState.Paused;
			}
			else {
				this.sponge.GetBubbleAnimation().Apply(this.sponge.skeleton.Skeleton, 0f, bubbleTimer, false, this.events, 1f, MixBlend.Replace, MixDirection.In);
			}
			break;
		}
	}

	/// <summary>
	/// Reparents the bubble skeleton under the sponge and sets its scale to 0.2.
	/// </summary>
	private void ResetBubblesToSponge() {
		this.sponge.skeleton.gameObject.transform.parent = this.sponge.transform;
		this.sponge.skeleton.transform.localScale = new Vector3(0.2f, 0.2f, 1f);
	}
}
