/*
 * Holds the draw-area collider that ColoringController reads when a picture opens.
 */
using UnityEngine;

public class PictureDrawArea : MonoBehaviour
{
    public PolygonCollider2D drawAreaCollider;

	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}
}
