/*
 * An obstacle pinned at z 90 whose pivot moves up and down by amplitude forever, in an iTween
 * ping-pong loop at the given speed and easing.
 */
using UnityEngine;

[SelectionBase]
public class MovingBarier : MonoBehaviour, IPositioner
{
    public float speed;
    public float amplitude;
    public iTween.EaseType easeType;
    public GameObject pivot;
    public Transform endPoint;

    public void SetZPosition()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, 90);
    }

    private void Start()
    {
        SetZPosition();
        iTween.MoveBy(pivot, iTween.Hash("y", amplitude, "speed", speed, "looptype", iTween.LoopType.pingPong, "easetype", easeType));
    }
}
