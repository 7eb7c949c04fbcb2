/*
 * Lets the player play an instrument toy while an animal sits at it. During a Force use the real
 * animal is hidden and a FakeAnimal at toySnapPosition takes its place, wearing the animal's hat
 * material. Touches on the fake animal go straight to it; other touches go into touchList. Each
 * frame UpdateTouch matches those touches against the note colliders, and Update then drops ended
 * touches. A note holds one touch, and a touch taken by one note is cleared from the others, so
 * dragging moves it from key to key.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToyXylophone : ToyBase
{
	private void Start()
	{
		// Placed once here and kept disabled until the first Force equip.
		this.fakeAnimal.transform.position = this.toySnapPosition.position;
		this.fakeAnimal.gameObject.SetActive(false);
		this.touchList = new List<DorvaraTouch>();
	}

	public override void EndEquip()
	{
		base.EndEquip();
		if (this.equipType == EquipType.Force)
		{
			this.SetFakeAnimalActive(true);
			this.TryShowHat();
		}
		// Collideable stays off while equipped in either mode; BeginRemove turns it back on
		// through SetFakeAnimalActive(false).
		this.collideable.gameObject.SetActive(false);
	}

	public void TryShowHat()
	{
		if (this.animal.hatMaterial != null)
		{
			this.hat.GetComponentInChildren<MeshRenderer>().sharedMaterial = this.animal.hatMaterial;
			this.hat.SetActive(true);
			return;
		}
		this.DisableHat();
	}

	public void DisableHat()
	{
		this.hat.SetActive(false);
	}

	private void SetFakeAnimalActive(bool _active)
	{
		// The real and fake animals swap visibility, and collideable follows the real animal.
		this.animal.gameObject.SetActive(!_active);
		this.fakeAnimal.gameObject.SetActive(_active);
		this.collideable.gameObject.SetActive(!_active);
		if (_active)
		{
			this.fakeAnimal.ActivateWithData(this.animal);
		}
	}

	public override void BeginRemove()
	{
		base.BeginRemove();
		this.SetFakeAnimalActive(false);
		this.DisableHat();
	}

	public override void OnTouch(DorvaraTouch _touch)
	{
		if (this.animal == null)
		{
			base.OnTouch(_touch);
			return;
		}
		base.OnTouch(_touch);
		// The first touch during an Auto use converts it to Force and reruns EndEquip, which swaps
		// in the fake animal.
		if (this.equipType == EquipType.Auto)
		{
			this.equipType = EquipType.Force;
			this.EndEquip();
		}
		if (this.state == ToyState.Equipped)
		{
			Collider2D hitCollider;
			// raycast returns true only when the given collider lies under the touch point.
			if (this.raycast(_touch.touch.position, out hitCollider, this.fakeAnimal.myCollider))
			{
				if (hitCollider == this.fakeAnimal.myCollider)
				{
					this.fakeAnimal.OnTouch(_touch);
				}
			}
			else
			{
				this.touchList.Add(_touch);
			}
			// Any touch during use resets the idle timer.
			this.equipedTimer = 0f;
		}
	}

	private void ClearOther(InstrumentNote _note, DorvaraTouch _touch)
	{
		foreach (InstrumentNote instrumentNote in this.notes)
		{
			if (instrumentNote != _note && instrumentNote.touch != null && instrumentNote.touch == _touch)
			{
				instrumentNote.ClearTouch();
			}
		}
	}

	private void ClearSpecificTouch(DorvaraTouch _touch)
	{
		foreach (InstrumentNote instrumentNote in this.notes)
		{
			if (instrumentNote.touch != null && instrumentNote.touch == _touch)
			{
				instrumentNote.ClearTouch();
			}
		}
	}

	private void UpdateTouch()
	{
		foreach (DorvaraTouch dorvaraTouch in this.touchList)
		{
			foreach (InstrumentNote instrumentNote in this.notes)
			{
				// Ended touches are skipped here, and Update removes them afterwards.
				if (dorvaraTouch.touch.phase != TouchPhase.Ended)
				{
					Collider2D hitCollider;
					if (this.raycast(dorvaraTouch.touch.position, out hitCollider, instrumentNote.myCollider))
					{
						// When the note is free or held by another touch, this touch takes it
						// over. The animation direction comes from the touch's x relative to the
						// toy: more than 0.3 left gives Left, more than 0.3 right gives Right,
						// otherwise Center.
						if (instrumentNote.touch == null)
						{
							this.fakeAnimal.isInteracting = true;
							Vector3 touchWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(dorvaraTouch.touch.position.x, dorvaraTouch.touch.position.y, Camera.main.nearClipPlane));
							if (touchWorldPos.x < transform.position.x - 0.3f)
							{
								this.fakeAnimal.PlayAnimation(AnimationDirection.Left);
							}
							else if (touchWorldPos.x > transform.position.x + 0.3f)
							{
								this.fakeAnimal.PlayAnimation(AnimationDirection.Right);
							}
							else
							{
								this.fakeAnimal.PlayAnimation(AnimationDirection.Center);
							}
							instrumentNote.SetTouch(dorvaraTouch);
							this.equipedTimer = 0f;
							// Releases the same touch from every other note.
							this.ClearOther(instrumentNote, dorvaraTouch);
						}
						else if (instrumentNote.touch != dorvaraTouch)
						{
							this.fakeAnimal.isInteracting = true;
							Vector3 touchWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(dorvaraTouch.touch.position.x, dorvaraTouch.touch.position.y, Camera.main.nearClipPlane));
							if (touchWorldPos.x < transform.position.x - 0.3f)
							{
								this.fakeAnimal.PlayAnimation(AnimationDirection.Left);
							}
							else if (touchWorldPos.x > transform.position.x + 0.3f)
							{
								this.fakeAnimal.PlayAnimation(AnimationDirection.Right);
							}
							else
							{
								this.fakeAnimal.PlayAnimation(AnimationDirection.Center);
							}
							instrumentNote.SetTouch(dorvaraTouch);
							this.equipedTimer = 0f;
							this.ClearOther(instrumentNote, dorvaraTouch);
						}
					}
					else if (!this.IsTouchOnInstrument(dorvaraTouch.touch.position) && instrumentNote.touch == dorvaraTouch)
					{
						instrumentNote.ClearTouch();
					}
				}
			}
		}
	}

	public bool IsTouchOnInstrument(Vector3 pos)
	{
		bool result = false;
		// Converts the point to world space through gameCamera; the result is true if any collider
		// under the point belongs to a note.
		Collider2D[] hits = Physics2D.OverlapPointAll(this.gameCamera.ScreenToWorldPoint(pos));
		for (int i = 0; i < hits.Length; i++)
		{
			foreach (InstrumentNote instrumentNote in this.notes)
			{
				if (hits[i] == instrumentNote.myCollider)
				{
					result = true;
					break;
				}
			}
		}
		return result;
	}

	public bool raycast(Vector3 pos, out Collider2D coll, Collider2D _colliderToFind)
	{
		Vector3 worldPos = this.gameCamera.ScreenToWorldPoint(pos);
		coll = null;
		Collider2D[] hits = Physics2D.OverlapPointAll(worldPos);
		for (int i = 0; i < hits.Length; i++)
		{
			if (hits[i] == _colliderToFind)
			{
				coll = hits[i];
				break;
			}
		}
		return coll != null;
	}

	public override void Update()
	{
		base.Update();
		if (this.state == ToyState.Equipped)
		{
			this.UpdateTouch();
			// Ended touches are collected in a separate list because removing from touchList
			// during its foreach would throw.
			List<DorvaraTouch> endedTouches = new List<DorvaraTouch>();
			foreach (DorvaraTouch dorvaraTouch in this.touchList)
			{
				if (dorvaraTouch != null && dorvaraTouch.touch.phase == TouchPhase.Ended)
				{
					endedTouches.Add(dorvaraTouch);
				}
			}
			foreach (DorvaraTouch endedTouch in endedTouches)
			{
				this.touchList.Remove(endedTouch);
			}
		}
	}

	public FakeAnimal fakeAnimal;

	public Camera gameCamera;

	public InstrumentNote[] notes;

	public Touchable touchable;

	public Collideable collideable;

	public GameObject hat;

	private List<DorvaraTouch> touchList;
}
