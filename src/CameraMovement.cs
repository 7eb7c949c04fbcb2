/*
 * Scrolls the game camera sideways while a touch drags. BeginDragging stores the touch and its x
 * offset from the camera, and each Update moves the camera by the opposite of that offset's
 * change, clamped to the room. Dragging stops on the frame the touch ends, and that frame's move
 * is still applied.
 */
using UnityEngine;
using CalneNor;

public class CameraMovement : MonoBehaviour
{

    public bool dragging; //Is the player currently dragging the map?

    private float last_x; //Stores the position of camera + mouse from the previous frame

    private DorvaraTouch touch;

    void Update()
    {
        if (dragging)
        {
            if (touch.touch.phase == TouchPhase.Ended)
            {
                dragging = false;
            }

            float newX = GetMousePoint(); //Where the mouse is currently relative to the camera

            float diffX = -(newX - last_x);       //Calculate the difference between the the current camera X + mouse X            
                                                                     //position and the previous position

            last_x = newX;                        //Store X position for next frame    

            MovePosition(diffX);
        }
    }

    private float GetMousePoint()
    {
        return touch.pos.x - World.instance.gameCamera.transform.position.x;
    }

    public void BeginDragging(DorvaraTouch touch)
    {
        this.touch = touch;

        dragging = true;                        //Start the dragging logic
        last_x = touch.pos.x - World.instance.gameCamera.transform.position.x;
    }

    public float MovePosition(float _x)
    {
        var cam = World.instance.gameCamera;
        float newPosX = cam.transform.position.x + _x;
        // Half the visible width: orthographicSize times aspect.
        float halfWidth = 2f * cam.orthographicSize * cam.aspect / 2f;

        // Keeps the view's edges inside the room. With size 5, aspect 1.6 and room bounds of 20 to
        // the left and 30 to the right, the camera x stays between -12 and 22.
        newPosX = Mathf.Clamp(newPosX, -World.instance.roomWidthLeft + halfWidth, World.instance.roomWidthRight - halfWidth);

        cam.transform.position = new Vector3(newPosX,
                cam.transform.position.y,
                cam.transform.position.z);

        return newPosX;
    }
}
