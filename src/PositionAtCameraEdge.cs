/*
 * At Start moves the object horizontally to the left or right edge of the main orthographic
 * camera's view. Other Direction values leave it where it is.
 */
using UnityEngine;

public class PositionAtCameraEdge : MonoBehaviour {

    public Direction side = Direction.Left;

	void Start()
    {
        Camera mainCam = Camera.main;
        Vector3 newPos = transform.position;

        switch (side)
        {
            case Direction.Left:
                // Half the view width is orthographicSize times aspect, so a size of 5 at 16:9
                // gives about 8.89.
                newPos.x = mainCam.transform.position.x - mainCam.orthographicSize * mainCam.aspect;
                break;
            case Direction.Right:
                newPos.x = mainCam.transform.position.x + mainCam.orthographicSize * mainCam.aspect;
            break;
        }  

        transform.position = newPos;
    }
}
