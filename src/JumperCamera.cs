/*
 * On Awake, if the camera aspect is 4:3, sets the orthographic size and adjusts the ground's
 * height and vertical scale.
 */
using UnityEngine;

public class JumperCamera : MonoBehaviour
{
    public float camSize = 10;
    public Camera mainCam;

    public float yAdjust = -1;

    public float groundScaleAdjust = 1.2f;

    public Transform groundObj;

    void Awake()
    {
        // Exact float match against 4/3; any other ratio keeps the scene's values.
        if (mainCam.aspect == 1.3333334f)
        {
            mainCam.orthographicSize = camSize;
            // With the default -1, the ground drops one unit.
            groundObj.position = new Vector3(groundObj.position.x, groundObj.position.y + yAdjust, groundObj.position.z);
            groundObj.localScale = new Vector3(groundObj.localScale.x, groundScaleAdjust, groundObj.localScale.z);
        }
    }
}
