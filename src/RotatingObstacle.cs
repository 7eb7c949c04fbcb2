/*
 * An obstacle pinned at z 90 that waits rotationInterval seconds, then adds -rotationAmount
 * degrees about z over speed seconds, and repeats. iTween's oncomplete calls RunCoroutine, which
 * starts the next wait, so the cycle continues indefinitely.
 */
using UnityEngine;
using System.Collections;

[SelectionBase]
public class RotatingObstacle : MonoBehaviour, IPositioner
{
    [Tooltip("How much object will rotate")]
    public float rotationAmount = 90;
    public float speed = 1;
    [Tooltip("How much time will pass between rotations")]
    public float rotationInterval = 1;

    private void Start()
    {
        SetZPosition();
        RunCoroutine();
    }

    IEnumerator RotateOnce()
    {
        yield return new WaitForSeconds(rotationInterval);

        Vector3 rotation = new Vector3(0, 0, -rotationAmount);
        // oncomplete is sent to this object by method name, so RunCoroutine must keep that name
        // for the loop to continue.
        iTween.RotateAdd(gameObject, iTween.Hash("amount", rotation, "time", speed, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "RunCoroutine"));
    }

    private void RunCoroutine()
    {
        StartCoroutine(RotateOnce());
    }

    public void SetZPosition()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, 90);
    }
}
