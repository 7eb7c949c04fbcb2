/*
 * Turns the object each frame to face the main camera like a billboard, keeping a chosen axis
 * aligned with the camera's matching axis.
 */
using UnityEngine;

public class CameraFacing : MonoBehaviour
{
    public enum Axis
    {
        up,
        down,
        left,
        right,
        forward,
        back,
    }

    private Camera referenceCamera;

    public bool reverseFace = false;
    public Axis axis = Axis.up;

    public Vector3 GetAxis(Axis refAxis)
    {
        switch (refAxis)
        {
            case Axis.down:
                return Vector3.down;
            case Axis.forward:
                return Vector3.forward;
            case Axis.back:
                return Vector3.back;
            case Axis.left:
                return Vector3.left;
            case Axis.right:
                return Vector3.right;
        }

        return Vector3.up;
    }

    void Awake()
    {
        if (!referenceCamera)
        {
            referenceCamera = Camera.main;
        }
    }

    void Update()
    {
        // The target is one unit from the object along the camera's back direction, or its forward
        // direction when reverseFace is set, so LookAt points the object's forward opposite the
        // camera's view.
        var targetPos = transform.position + referenceCamera.transform.rotation * (reverseFace ? Vector3.forward : Vector3.back);
        var targetOrientation = referenceCamera.transform.rotation * GetAxis(axis);
        transform.LookAt(targetPos, targetOrientation);

    }
}
