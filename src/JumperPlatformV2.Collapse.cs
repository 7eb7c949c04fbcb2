/*
 * Runs the collapse of a jumper platform. While it is collapsing with the animal on it, Update
 * counts collapseTime down, drops the brittle parts one by one, and at zero fails the run if the
 * animal still stands here.
 */
using UnityEngine;

public partial class JumperPlatformV2 : MonoBehaviour
{
	private void Update()
	{
		if (this.isCollapsing && this.hasAnimal)
		{
			this.collapseTime -= Time.deltaTime;
			for (int i = 0; i < this.brokenParts.Length; i++)
			{
				// Part i breaks once the time falls below (n−1−i)/n of the start. With 4 parts and
				// 2 s, that is at 1.5, 1.0, 0.5 and 0 s.
				if (!this.isPartBroken[i] && this.collapseTime < (this.brokenParts.Length - 1 - i) * this.collapseTimeStart / this.brokenParts.Length)
				{
					this.BreakPart(i);
				}
			}
			if (this.collapseTime <= 0f)
			{
				if (JumperControllerV2.instance.currentPlatform.gameObject.GetInstanceID() == gameObject.GetInstanceID() && !JumperControllerV2.instance.jumping)
				{
					JumperControllerV2.instance.Failed(true);
					// Clearing hasAnimal stops this countdown on later frames.
					this.hasAnimal = false;
				}
				this.Break();
			}
		}
	}

	public void BreakPart(int index)
	{
		if (this.hasAnimal)
		{
			SoundController.instance.PlaySound(Sounds.GroundBreak, 1f, false, 0f, 0f);
		}
		this.isPartBroken[index] = true;
		this.brokenParts[index].isKinematic = false;
		this.brokenParts[index].AddForce(Vector2.down * this.breakImpulse, ForceMode2D.Impulse);
		// Odd parts spin one way and even parts the other.
		this.brokenParts[index].AddTorque(this.breakTorque * ((index % 2 != 0) ? 1 : -1), ForceMode2D.Impulse);
	}

	public void Break()
	{
		this.broken = true;
	}

	public float breakTorque = 10f;

	public float breakImpulse = 1f;

	public bool isCorrectPath;

	public bool isTrampoline;

	public bool isBroken;

	public bool isFake;

	public bool isCollapsing;

	public float collapseTime;

	public Rigidbody2D[] brokenParts;

	public SpriteRenderer spriteRend;

	public GameObject gift;

	public GameObject coin;

	public bool hasAnimal;

	private float collapseTimeStart;

	private bool broken;

	private bool[] isPartBroken;
}
