/*
 * Forwards a touch on a seat to the ball pit it belongs to.
 */
using UnityEngine;

public class BallPitSeat : MonoBehaviour
{
    public ToyBallPit ballPit;
    public int index;
    public BoxCollider2D myCollider;

    public void OnTouch(DorvaraTouch touch)
    {
        ballPit.OnTouch(touch);
    }
}
