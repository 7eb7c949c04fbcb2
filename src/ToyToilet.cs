/*
 * Runs a toilet toy with a Spine-animated door and a small use state machine. Update polls the
 * status: an incoming animal near startPoint moves it to UseStart, and once the door stops moving
 * the animal is equipped and the status becomes InUse. Removal opens the door, waits
 * delayAfterDoor, then removes the animal. The door passes through Transition and is settled by
 * End-event handlers, while the player's chosen door position is kept in saved data under
 * "ToiletDoor" and restored in Start. A flush crossfades two sounds while the door moves.
 */
using System;
using System.Collections;
using UnityEngine;

public class ToyToilet : ToyBase
{
	private void Start()
	{
		// Runs when the closing animation completes while an animal is inside (see CloseDoor).
		// Random.Range with int bounds excludes 3, so one of three sounds plays 0.4 s after the
		// lock sound.
		this.onDoorClosed = delegate(Spine.TrackEntry trackEntry)
		{
			SoundController.instance.PlaySound(Sounds.ToiletDoorLock, 1f, true, transform.position.x, 0f);
			int soundIndex = UnityEngine.Random.Range(0, 3);
			if (soundIndex != 0)
			{
				if (soundIndex != 1)
				{
					if (soundIndex == 2)
					{
						StartCoroutine(this.DelayedPlaySound(0.4f, Sounds.ToiletPoop2));
					}
				}
				else
				{
					StartCoroutine(this.DelayedPlaySound(0.4f, Sounds.ToiletPoop1));
				}
			}
			else
			{
				StartCoroutine(this.DelayedPlaySound(0.4f, Sounds.ToiletPee));
			}
			// Unsubscribes itself, so the sounds play once per close and not on every later
			// completed animation.
			this.animController.skeletonAnimation.AnimationState.Complete -= this.onDoorClosed;
		};
		this.animList.skeleton.Initialize(false);
		this.animController = this.animList.Init();
		// Opening with _ignoreRestriction true restores the player's last saved choice without
		// writing the value back.
		if (CalneNor.SavedData.GetInt("ToiletDoor", 0) == 1)
		{
			this.OpenDoor(true);
		}
	}

	private IEnumerator DelayedPlaySound(float _delay, Sounds _sound)
	{
		yield return new WaitForSeconds(_delay);
		SoundController.instance.PlaySound(_sound, 1f, true, transform.position.x, 0f);
		yield break;
	}

	public override void Update()
	{
		base.Update();
		// HasActiveAnimal waits for the animal to arrive, and UseStart waits for the door to stop
		// moving.
		if (this.status != ToiletStatus.HasActiveAnimal)
		{
			if (this.status == ToiletStatus.UseStart)
			{
				this.EquipSequenceStart();
			}
		}
		else
		{
			this.CheckForEquipStart();
		}
		// While a flush plays and the door moves, 0.1 of volume shifts between the open-door and
		// closed-door flush sounds each frame. A door leaving Closed raises the open sound, so
		// after ten frames the mix has fully swapped.
		if (this.flushing && this.doorStatus == DoorStatus.Transition && this.flushSourceClosed && this.flushSourceOpen)
		{
			if (this.lastDoorStatus == DoorStatus.Open)
			{
				this.flushSourceOpen.volume -= 0.1f;
				this.flushSourceClosed.volume += 0.1f;
			}
			else if (this.lastDoorStatus == DoorStatus.Closed)
			{
				this.flushSourceOpen.volume += 0.1f;
				this.flushSourceClosed.volume -= 0.1f;
			}
		}
	}

	private void CheckForEquipStart()
	{
		// The animal must be within 0.4 world units; door interaction is then locked so the player
		// cannot toggle the door during use.
		if (this.incommingAnimal && Vector3.Distance(this.incommingAnimal.transform.position, this.startPoint.position) < 0.4f)
		{
			this.canInteractWithDoor = false;
			this.status = ToiletStatus.UseStart;
			this.incommingAnimal.PlayAnimation(this.incommingAnimal.animList.Idle, false);
		}
	}

	private void EquipSequenceStart()
	{
		// While the door still moves, the animal waits; Update calls this again each frame.
		if (this.doorStatus == DoorStatus.Transition)
		{
			return;
		}
		// Open and Closed lead to the same equip call, and either way the status moves on to InUse
		// so this step runs only once.
		if (this.doorStatus != DoorStatus.Open)
		{
			if (this.doorStatus == DoorStatus.Closed)
			{
				base.EquipToy(this.incommingAnimal, false);
			}
		}
		else
		{
			base.EquipToy(this.incommingAnimal, false);
		}
		this.status = ToiletStatus.InUse;
	}

	public override void OnTouch(DorvaraTouch _touch)
	{
		// An occupied toilet only plays the locked sound and never toggles.
		if (this.animal)
		{
			SoundController.instance.PlaySound(Sounds.ToiletDoorLocked, 1f, true, transform.position.x, 0f);
			return;
		}
		// A touch while the door is in Transition does nothing.
		if (this.doorStatus != DoorStatus.Open)
		{
			if (this.doorStatus == DoorStatus.Closed)
			{
				this.OpenDoor(false);
			}
		}
		else
		{
			this.CloseDoor(false);
		}
	}

	public override void BeginEquip(GameObject obj)
	{
		// Only a fully closed door is forced open; a door already moving is left as it is.
		if (this.doorStatus != DoorStatus.Transition)
		{
			if (this.doorStatus == DoorStatus.Closed)
			{
				this.OpenDoor(true);
			}
		}
		// Manual equips start at once; others wait delayAfterDoor seconds after the door starts
		// opening.
		if (this.manualUse)
		{
			base.BeginEquip(obj);
		}
		else
		{
			StartCoroutine(this.DelayedEquip(obj));
		}
	}

	private IEnumerator DelayedEquip(GameObject _o)
	{
		yield return new WaitForSeconds(this.delayAfterDoor);
		base.BeginEquip(_o);
		yield break;
	}

	private IEnumerator DelayedRemove()
	{
		yield return new WaitForSeconds(this.delayAfterDoor);
		base.BeginRemove();
		yield break;
	}

	public override void EndRemove()
	{
		// A saved 0 means the player left the door closed, so it closes again after a delay and
		// interaction unlocks only then; otherwise interaction unlocks now.
		if (CalneNor.SavedData.GetInt("ToiletDoor", 0) == 0)
		{
			StartCoroutine(this.DelayedDoorClose());
		}
		else
		{
			this.canInteractWithDoor = true;
		}
		if (this.manualUse)
		{
			// Only manual (dragged) uses lower the Food meter.
			this.animal.GetAIComponent().DecreaseMeter(AIInteractionType.Food);
			this.manualUse = false;
		}
		this.animalGameObject.transform.SetParent(World.instance.gameParent, true);
		this.animalGameObject.transform.eulerAngles = Vector3.zero;
		this.animal.mindBubble.Show(6, 1.5f, false);
		base.EndRemove();
		// Clearing incommingAnimal and returning to Ready lets CheckForManualEquip accept a new
		// animal.
		this.incommingAnimal = null;
		this.status = ToiletStatus.Ready;
		AIManager.instance.ResetToiletTimeout();
	}

	private IEnumerator DelayedDoorClose()
	{
		yield return new WaitForSeconds(this.delayAfterDoor);
		this.CloseDoor(true);
		this.canInteractWithDoor = true;
		yield break;
	}

	public override void BeginRemove()
	{
		// The forced open leaves the saved preference untouched; the actual removal waits
		// delayAfterDoor.
		this.OpenDoor(true);
		StartCoroutine(this.DelayedRemove());
	}

	public override void EndEquip()
	{
		base.EndEquip();
		// A forced close while the status is InUse plays the lock and use sounds through
		// onDoorClosed.
		this.CloseDoor(true);
	}

	public override void EquipToy(AnimalBehaviour animal, bool selfEquipped = false)
	{
		// Does not equip directly. It marks the use as manual and sets UseStart, so Update drives
		// EquipSequenceStart, which calls base.EquipToy. Nothing happens unless
		// CheckForManualEquip has already set incommingAnimal.
		if (this.incommingAnimal)
		{
			this.manualUse = true;
			this.canInteractWithDoor = false;
			this.status = ToiletStatus.UseStart;
			animal = this.incommingAnimal;
		}
	}

	public void OpenDoor(bool _ignoreRestriction = false)
	{
		// Player-driven calls (false) respect the lock and save their choice; forced calls skip
		// both.
		if (!_ignoreRestriction && !this.canInteractWithDoor)
		{
			return;
		}
		// The early return keeps the collider offset from being applied twice.
		if (this.doorStatus == DoorStatus.Open)
		{
			return;
		}
		if (!_ignoreRestriction)
		{
			CalneNor.SavedData.SetInt("ToiletDoor", 1);
		}
		SoundController.instance.PlaySound(Sounds.ToiletDoorOpen, 1f, true, transform.position.x, 0f);
		this.doorStatus = DoorStatus.Transition;
		// Records where the door comes from, which Update's flush crossfade reads.
		this.lastDoorStatus = DoorStatus.Closed;
		this.animController.PlayAni(this.animList.Open, false);
		this.animController.AddToPlaySequence(this.animList.OpenIdle, true, 0f, 1f);
		StartCoroutine(this.DelayedSetCallback(DoorStatus.Open));
		// The collider moves 2.2 left here and 2.2 right in CloseDoor, so every completed open
		// must pair with a close.
		this.doorCollider.transform.position += new Vector3(-ToyToilet.DOOR_COLLIDER_OFFSET, 0f, 0f);
	}

	private IEnumerator DelayedSetCallback(DoorStatus _status)
	{
		// Subscribes to End only after 0.3 s, so End events in that window are not handled; the
		// handler settles doorStatus and unsubscribes itself.
		yield return new WaitForSeconds(0.3f);
		if (_status != DoorStatus.Open)
		{
			if (_status == DoorStatus.Closed)
			{
				this.animList.skeleton.AnimationState.End += this.OnCloseEnd;
			}
		}
		else
		{
			this.animList.skeleton.AnimationState.End += this.OnOpeningEnd;
		}
		yield break;
	}

	private void OnOpeningEnd(Spine.TrackEntry trackEntry)
	{
		this.doorStatus = DoorStatus.Open;
		this.animList.skeleton.AnimationState.End -= this.OnOpeningEnd;
	}

	public void CloseDoor(bool _ignoreRestriction = false)
	{
		if (!_ignoreRestriction && !this.canInteractWithDoor)
		{
			return;
		}
		if (this.doorStatus == DoorStatus.Closed)
		{
			return;
		}
		if (!_ignoreRestriction)
		{
			CalneNor.SavedData.SetInt("ToiletDoor", 0);
		}
		SoundController.instance.PlaySound(Sounds.ToiletDoorClose, 1f, true, transform.position.x, 0f);
		this.doorStatus = DoorStatus.Transition;
		this.lastDoorStatus = DoorStatus.Open;
		this.animController.PlayAni(this.animList.Close, false);
		// Only a forced close during use plays the non-looping CloseIdle, whose completion fires
		// onDoorClosed; other closes loop Idle.
		if (_ignoreRestriction && this.status == ToiletStatus.InUse)
		{
			this.animController.AddToPlaySequence(this.animList.CloseIdle, false, 0f, 1f);
			this.animController.skeletonAnimation.AnimationState.Complete += this.onDoorClosed;
		}
		else
		{
			this.animController.AddToPlaySequence(this.animList.Idle, true, 0f, 1f);
		}
		StartCoroutine(this.DelayedSetCallback(DoorStatus.Closed));
		this.doorCollider.transform.position += new Vector3(ToyToilet.DOOR_COLLIDER_OFFSET, 0f, 0f);
	}

	private void OnCloseEnd(Spine.TrackEntry trackEntry)
	{
		this.doorStatus = DoorStatus.Closed;
		this.animList.skeleton.AnimationState.End -= this.OnCloseEnd;
	}

	public void FlushToilet()
	{
		// flushing stays true until EnableFlushing, and repeat calls are ignored until then.
		if (this.flushing)
		{
			return;
		}
		this.flushing = true;
		ParticleSystem[] particles = this.waterSplashParticles;
		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].Play();
		}
		this.flushSourceOpen = SoundController.instance.PlaySound(Sounds.ToiletFlush, 1f, true, transform.position.x, 0f);
		// The closed-door flush starts silent, and Update shifts volume between the two sources as
		// the door moves.
		this.flushSourceClosed = SoundController.instance.PlaySound(Sounds.ToiletFlushClosed, 0f, true, transform.position.x, 0f);
	}

	public void EnableFlushing()
	{
		this.flushing = false;
	}

	public void CheckForManualEquip()
	{
		// While the door is locked for use, hovering gives no scale feedback.
		if (!this.canInteractWithDoor)
		{
			this.hoverFeedback.canScale = false;
			return;
		}
		AnimalAI animalAI = World.instance.draggingObject.GetComponent<AnimalAI>();
		if (animalAI)
		{
			// Only animals whose hunger meter is above 0 are accepted; the incommingAnimal set
			// here is what EquipToy later uses.
			if (animalAI.GetHungerMeter() > 0f)
			{
				// When an animal is already incoming and one is in use, the current pair is kept.
				if (this.incommingAnimal && this.animal)
				{
					return;
				}
				this.incommingAnimal = animalAI.GetAnimal();
				this.hoverFeedback.canScale = true;
			}
			else
			{
				this.hoverFeedback.canScale = false;
			}
		}
	}

	public ToiletStatus status;

	public DoorStatus doorStatus = DoorStatus.Closed;

	private bool canInteractWithDoor = true;

	/// <summary>
	/// Seconds shared by DelayedEquip, DelayedRemove and DelayedDoorClose.
	/// </summary>
	private float delayAfterDoor = 1f;

	public AnimationListToilet animList;

	public GameObject doorCollider;

	public ParticleSystem[] waterSplashParticles;

	public Transform startPoint;

	public AnimalBehaviour incommingAnimal;

	private bool manualUse;

	private bool flushing;

	private const float DOOR_COLLIDER_OFFSET = 2.2f;

	private Spine.AnimationState.TrackEntryDelegate onDoorClosed;

	private AudioSource flushSourceOpen;

	private AudioSource flushSourceClosed;

	private DoorStatus lastDoorStatus;
}
