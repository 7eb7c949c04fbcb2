/*
 * Bounces an equipped animal in place on parabolic arcs, with one StartJump per landing, until
 * jumpCount jumps are done. A touch queues a random bonus action, and the next StartJump turns it
 * into extra height plus a rotation looked up in bonusPairs. A 180-degree flip is always followed
 * by a second 180 that brings the animal upright. The animal is raised 0.6 units while its first
 * child is lowered by the same amount, and BeginRemove undoes both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ToyTrampoline : ToyBase
{
	public override void Awake()
	{
		base.Awake();
		this.bonusPairs = new List<KeyValuePair<BonusAction, int>>();
		this.bonusPairs.Add(new KeyValuePair<BonusAction, int>(BonusAction.Rotate180, 180));
		this.bonusPairs.Add(new KeyValuePair<BonusAction, int>(BonusAction.Rotate360, 360));
		this.bonusPairs.Add(new KeyValuePair<BonusAction, int>(BonusAction.RotateNegative360, -360));
		this.bonusPairs.Add(new KeyValuePair<BonusAction, int>(BonusAction.Rotate720, 720));
		this.bonusAction = BonusAction.None;
	}

	public bool AnimateJump(Vector3 _startPos, Vector3 _endPos)
	{
		// The phase runs from 0 to 1; at speed 1.5 one jump takes about 0.67 s.
		this.jumpAnimPhase += Time.deltaTime * this.trampolineJumpSpeed;
		this.animalGameObject.transform.position = World.Parabola(_startPos, _endPos, this.finalJumpHeight, this.jumpAnimPhase) + Vector3.up * 0.6f;
		if (this.rotate)
		{
			Quaternion targetRotation = Quaternion.Euler(new Vector3(0f, 0f, this.jumpAnimPhase * this.bonusRotation + this.currentRotation));
			// The Slerp factor phase*2 reaches 1 halfway through the jump, so from then on the
			// rotation matches the target exactly. For example, Rotate360 at phase 0.5 aims at 180
			// degrees.
			this.animal.transform.rotation = Quaternion.Slerp(this.animal.transform.rotation, targetRotation, this.jumpAnimPhase * 2f);
		}
		if (this.jumpAnimPhase >= 1f)
		{
			this.animalGameObject.transform.position = _endPos + Vector3.up * 0.6f;
			return true;
		}
		return false;
	}

	public override void EndEquip()
	{
		base.EndEquip();
		Physics.IgnoreCollision(this.animal.myCollider, this.myCollider, true);
		this.animalGameObject.GetComponent<SphereCollider>().enabled = true;
		this.animal.transform.position += transform.up * 0.6f;
		this.animal.transform.GetChild(0).localPosition = Vector3.up * -0.6f;
		this.StartJump();
	}

	private void StartJump()
	{
		SoundController.instance.PlaySound(Sounds.TrampolineHit, 1f, true, transform.position.x, 0f);
		this.finalJumpHeight = this.trampolineJumpHeight;
		this.rotate = false;
		this.currentRotation = 0f;
		// After a Rotate180 jump, the next jump repeats 180 starting from -180, so it ends at 0
		// and upright; prevBonusAction is then reset to None.
		if (this.prevBonusAction == BonusAction.Rotate180)
		{
			this.currentRotation = -180f;
			this.bonusAction = BonusAction.Rotate180;
		}
		foreach (KeyValuePair<BonusAction, int> bonusPair in this.bonusPairs)
		{
			if (this.bonusAction == bonusPair.Key)
			{
				this.bonusRotation = bonusPair.Value;
			}
		}
		if (this.bonusAction != BonusAction.None)
		{
			SoundController.instance.PlaySound(Sounds.AnimalYaaYY, 1f, false, 0f, 0f);
			if (this.prevBonusAction == BonusAction.Rotate180)
			{
				this.prevBonusAction = BonusAction.None;
			}
			else
			{
				this.prevBonusAction = this.bonusAction;
			}
			this.animal.EnableRotation();
			this.finalJumpHeight += this.bonusJumpHeight;
			this.bonusAction = BonusAction.None;
			this.rotate = true;
			this.jumpCounter = 0;
		}
		if (this.animator != null && this.trampolineAnimation != null)
		{
			this.animator.Play(this.trampolineAnimation.name);
		}
		this.animal.animController.PlayAni(this.animal.animList.Squat, false);
		this.animal.animController.AddToPlaySequence(this.animal.animList.InTheAir, true, 0f, 1f);
		// Counting starts at 0 on equip and goes up after each check, so with jumpCount 5 the
		// sixth StartJump removes the animal. A bonus jump resets the counter earlier and restarts
		// the count.
		if (this.jumpCounter >= this.jumpCount)
		{
			this.BeginRemove();
			this.jumpCounter = 0;
		}
		this.jumpCounter++;
	}

	public override void BeginRemove()
	{
		base.BeginRemove();
		this.jumpAnimPhase = 0f;
		this.animal.transform.position -= transform.up * 0.6f;
		this.animal.transform.GetChild(0).localPosition = Vector3.zero;
		this.animal.DisableRotation();
	}

	public override void EndRemove()
	{
		Physics.IgnoreCollision(this.animal.myCollider, this.myCollider, false);
		base.EndRemove();
	}

	public override void EquipedUpdate()
	{
		// Start and end are the same point, so the animal bounces on the spot.
		if (this.AnimateJump(this.toySnapPosition.transform.position, this.toySnapPosition.transform.position))
		{
			this.jumpAnimPhase = 0f;
			this.StartJump();
			if (!this.rotate)
			{
				this.animalGameObject.transform.rotation = Quaternion.identity;
			}
		}
	}

	public override void OnTouch(DorvaraTouch _touch)
	{
		base.OnTouch(_touch);
		// The int Range(0,4) picks one of the first four BonusAction values, which is applied on
		// the next StartJump.
		this.bonusAction = (BonusAction)UnityEngine.Random.Range(0, 4);
	}

	public int jumpCount = 5;

	public float trampolineJumpSpeed = 1.5f;

	public float trampolineJumpHeight = 1.5f;

	private float bonusJumpHeight = 1f;

	private float finalJumpHeight;

	private float bonusRotation;

	private float currentRotation;

	private float jumpAnimPhase;

	private int jumpCounter;

	public AnimationClip trampolineAnimation;

	private BonusAction bonusAction;

	private bool rotate;

	public List<KeyValuePair<BonusAction, int>> bonusPairs;

	private BonusAction prevBonusAction;
}
