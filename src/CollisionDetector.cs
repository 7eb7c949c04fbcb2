using UnityEngine;

/// <summary>
/// Forwards physics events from this object to a linked cannon, toy or bed. Both trigger enter and
/// stay go to the cannon's OnTriggerEnter. Collisions reach the toy unless it is a bath or toilet.
/// Otherwise they reach the bed only when the colliding animal's sleep meter is exactly 0.
/// </summary>
public class CollisionDetector : MonoBehaviour
{
	public ToyBase toy;
	public BedBehaviour bed;
	public BasketballCannon basketballCannon;

	private void OnTriggerStay(Collider other)
	{
		if (basketballCannon != null)
		{
			basketballCannon.OnTriggerEnter(other);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (basketballCannon != null)
		{
			basketballCannon.OnTriggerEnter(other);
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (toy != null && toy.toy_type != ToyType.Bath && toy.toy_type != ToyType.Toilet)
		{
			toy.OnCollisionEnter(collision);
			return;
		}
		if (bed != null)
		{
			AnimalAI animalAI = collision.gameObject.GetComponent<AnimalAI>();
			if (animalAI != null && animalAI.GetSleepMeter() == 0f)
			{
				bed.OnCollisionEnter(collision);
			}
		}
	}
}
