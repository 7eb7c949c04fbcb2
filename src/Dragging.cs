/*
 * While dragging, moves this object under the touch each frame so the spring joint pulls the
 * connected rigidbody along; dragObject starts the drag and stopDragging ends it.
 */
using UnityEngine;

public class Dragging : MonoBehaviour
{
	private DorvaraTouch touch;
	SpringJoint joint;
	bool isDragging = false;

	public float z;

	private void Awake()
	{
		joint = GetComponent<SpringJoint>();
	}

	private void Update()
	{
		if(isDragging)
		{
			Vector3 mouse = new Vector3(touch.touch.position.x, touch.touch.position.y, 0);
			mouse = Camera.main.ScreenToWorldPoint(mouse);

			// Slides the point along the camera's forward axis until its z equals the field z,
			// dividing by the cosine of the camera pitch.
			float dist = (mouse.z - z) / Mathf.Sin(Mathf.Deg2Rad * (90 - Camera.main.transform.eulerAngles.x));
			mouse += Camera.main.transform.forward.normalized * -1 * dist;
			
			transform.position = mouse;
		}
	}

	public void dragObject(Rigidbody rb, DorvaraTouch _touch)
	{
		joint.connectedBody = rb;
		isDragging = true;
		touch = _touch;
	}

	public void stopDragging()
    {
		joint.connectedBody = null;
		isDragging = false;
    }
}
