/*
 * Runs a treadmill toy that speeds up with each touch and throws the animal off when pushed past
 * top speed. An Auto equip only counts equipedTimer up to timeInToy and then removes the animal. A
 * touch or a Force equip switches to Force, restarts the run animations and calls IncreaseSpeed.
 * Each IncreaseSpeed call moves clickCounter through fixed speed stages: the fourth marks max
 * speed with smoke, and the next one launches the animal through RemoveWithForce. canRemove gates
 * BeginRemove, which EquipedUpdate calls every frame once the timer expires.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ToyTreadmill : ToyBase
{
	public override void Awake()
	{
		base.Awake();
		this.clickCounter = 0;
		this.isMaxSpeed = false;
	}

	private void Start()
	{
		this.animList = GetComponent<AnimationListTreadmill>();
		this.animList.skeleton.Initialize(false);
		this.animController = this.animList.Init();
		this.StopToyAnimation();
	}

	public override void BeginEquip(GameObject obj)
	{
		base.BeginEquip(obj);
		if (this.equipType == EquipType.Force)
		{
			this.preLoop = SoundController.instance.PlaySound(Sounds.TreadmillPreLoop, 1f, false, 0f, 0f);
		}
	}

	public override void EndEquip()
	{
		base.EndEquip();
		if (this.equipType == EquipType.Force)
		{
			this.clickCounter = 0;
			this.isMaxSpeed = false;
			this.BeginToyAnimation();
			this.BeginAnimalAnimation();
			// A Force equip counts as the first click, so clickCounter becomes 1 here.
			this.IncreaseSpeed();
		}
		// Blocks removal until EquipedUpdate (Auto) or OnRunComplete (Force) allows it.
		this.canRemove = false;
	}

	public override void EndRemove()
	{
		base.EndRemove();
		this.StopToyAnimation();
	}

	public override void BeginToyAnimation()
	{
		this.animController.PlayAni(this.animList.RunNormal, true);
		this.animList.TrackMovement.setTimeScale(1f);
		if (this.preLoop != null)
		{
			this.preLoop.Stop();
		}
		this.runLoopSound = SoundController.instance.PlayLoopSound(Sounds.TreadmillRun, true, transform.position.x, 1f);
	}

	private void BeginAnimalAnimation()
	{
		this.animal.animController.PlayAni(this.animal.animList.WalkRight, true);
		this.animController.PlayAni(this.animList.RunNormal, true);
		// Removing before adding keeps a single subscription however often this runs.
		this.animController.skeletonAnimation.AnimationState.Complete -= this.OnRunComplete;
		this.animController.skeletonAnimation.AnimationState.Complete += this.OnRunComplete;
		this.animList.TrackMovement.setTimeScale(1f);
	}

	private void OnRunComplete(Spine.TrackEntry trackEntry)
	{
		// In Force mode, removal unlocks only at the end of a run loop after the time has run out.
		if (this.equipedTimer >= this.timeInToy)
		{
			this.canRemove = true;
		}
	}

	public override void StopToyAnimation()
	{
		this.animController.PlayAni(this.animList.Idle, true);
	}

	private void RemoveWithForce()
	{
		this.hoverFeedback.canHover = true;
		this.hoverFeedback.GetComponent<Collider2D>().enabled = true;
		this.animalGameObject.GetComponent<AnimalBehaviour>().enabled = true;
		this.animalGameObject.transform.SetParent(World.instance.gameParent, true);
		this.animalGameObject.GetComponent<SphereCollider>().enabled = true;
		this.animal.EnableRagdoll();
		this.animal.EnableRotation();
		this.animal.delayFrame = true;
		// VelocityChange ignores mass: the launch velocity is (-6.75, 4.95, 0), plus a spin about
		// z.
		Vector3 force = new Vector3(-1.5f, 1.1f, 0f);
		Vector3 torque = new Vector3(0f, 0f, -1f);
		this.animal.rb.AddTorque(torque, ForceMode.VelocityChange);
		this.animal.rb.AddForce(force * 4.5f, ForceMode.VelocityChange);
		// Ignoring the toy's collider keeps the flung animal from hitting the treadmill.
		Physics.IgnoreCollision(this.animal.myCollider, this.myCollider);
		this.state = ToyState.Removed;
		this.animal.animList.TrackMovement.setTimeScale(1f);
		this.StopToyAnimation();
		this.animal.animController.PlayAni(this.animal.animList.EyesClose, false);
		this.animal.animController.PlayAni(this.animal.animList.Idle, true);
		this.clickCounter = 0;
		this.isMaxSpeed = false;
		this.animal.SetState(AnimalState.PhysicsTakeOver, false);
		if (this.smokeObj != null)
		{
			this.smokeObj.Stop();
			this.smokeObj.GetComponent<DestroyTimer>().DestroyIn(1f);
		}
		SoundController.instance.PlaySound(Sounds.TreadmillBreakdown, 1f, false, 0f, 0f);
		SoundController.instance.StopLoopSound(Sounds.TreadmillRun);
	}

	public override void BeginRemove()
	{
		// EquipedUpdate keeps calling this each frame until canRemove allows it.
		if (!this.canRemove)
		{
			return;
		}
		SoundController.instance.StopLoopSound(Sounds.TreadmillRun);
		base.BeginRemove();
		if (this.smokeObj != null)
		{
			this.smokeObj.Stop();
			this.smokeObj.GetComponent<DestroyTimer>().DestroyIn(1f);
		}
		this.animal.animList.TrackMovement.setTimeScale(1f);
		this.StopToyAnimation();
		this.clickCounter = 0;
		this.equipedTimer = 0f;
	}

	public override void EquipedUpdate()
	{
		this.equipedTimer += Time.deltaTime;
		if (this.equipedTimer >= this.timeInToy)
		{
			if (this.equipType == EquipType.Auto)
			{
				this.canRemove = true;
			}
			this.BeginRemove();
		}
	}

	private void IncreaseSpeed()
	{
		this.clickCounter++;
		if (this.animList != null && this.animList.TrackMovement != null)
		{
			// With clickLimit 4, the second click gives a step of 1.2/4*2 = 0.6, so a time scale
			// of 2.1.
			float speedStep = 1.2f / this.clickLimit * this.clickCounter;
			// Each click restarts the timer, so the ride lasts as long as the player keeps
			// tapping.
			this.equipedTimer = 0f;
			// Checked before the switch, so the first click after max speed ends the ride.
			if (this.isMaxSpeed)
			{
				this.RemoveWithForce();
				return;
			}
			switch (this.clickCounter)
			{
			case 1:
				this.animal.animList.TrackMovement.setTimeScale(1.5f);
				return;
			case 2:
				this.animList.TrackMovement.setTimeScale(1.5f + speedStep);
				this.animal.animList.TrackMovement.setTimeScale(1.5f + speedStep);
				this.animal.animController.PlayAni(this.animal.animList.ToungeOut, true);
				return;
			case 3:
				this.animList.TrackMovement.setTimeScale(2f);
				this.animController.AddToPlaySequence(this.animList.RunCrazy, true, 0f, 1f);
				this.animal.animList.TrackMovement.setTimeScale(1f);
				this.animal.animController.PlayAni(this.animal.animList.GalopRun, true);
				return;
			case 4:
				// Count 4 falls through to the max-speed setup below.
				break;
			default:
				return;
			}
			this.animal.animController.PlayAni(this.animal.animList.TongueEyes, true);
			this.isMaxSpeed = true;
			this.smokeObj = UnityEngine.Object.Instantiate<ParticleSystem>(this.smoke, gameObject.transform);
			Vector3 position = this.smokeObj.transform.position;
			// Moves the smoke to z 1 and 0.35 units up.
			position.z = 1f;
			position.y += 0.35f;
			this.smokeObj.transform.position = position;
		}
	}

	public override void OnTouch(DorvaraTouch _touch)
	{
		base.OnTouch(_touch);
		if (this.state == ToyState.Equipped)
		{
			if (this.equipType == EquipType.Auto)
			{
				this.clickCounter = 0;
				this.isMaxSpeed = false;
				this.BeginToyAnimation();
				this.BeginAnimalAnimation();
				this.equipedTimer = 0f;
				this.equipType = EquipType.Force;
			}
			// The pitch uses the count before this click's increment; a count of 2 gives pitch
			// 1.2.
			float pitchOffset = this.clickCounter / 10f;
			SoundController.instance.PlaySoundCustomPitch(Sounds.TreadmillTurnOn, 1f + pitchOffset);
			if (this.runLoopSound != null)
			{
				this.runLoopSound.pitch = 1f + pitchOffset;
			}
			this.IncreaseSpeed();
		}
	}

	public int clickLimit = 4;

	private AnimationListTreadmill animList;

	private bool isMaxSpeed;

	private bool canRemove;

	public ParticleSystem smoke;

	private ParticleSystem smokeObj;

	private AudioSource runLoopSound;

	private AudioSource preLoop;
}
