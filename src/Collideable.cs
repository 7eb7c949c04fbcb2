using UnityEngine;

/// <summary>
/// Holds inspector references to a collider and to toy, bed and seesaw components, with no
/// behaviour of its own.
/// </summary>
public class Collideable : MonoBehaviour
{
	public Collider2D myCollider;
	public ToyBase toy;
	public BedBehaviour bed;
	public ToySeesaw toySeesaw;
	private DorvaraTouch touch;
	private float maxDiff = 40f;
	private float diffX;
	private float diffY;

	private void Start()
	{
	}

	private void Update()
	{
	}
}
