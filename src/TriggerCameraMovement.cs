/*
 * OnMouseDown is empty, so clicks on this object's collider do nothing.
 */
using UnityEngine;

public class TriggerCameraMovement : MonoBehaviour {




    void OnMouseDown()
    {
    }
}
