/*
 * Scrolls the camera by speed per second while the touch given to OnTouch is held, stopping on
 * Ended or Canceled.
 */
using UnityEngine;
using CalneNor;

public class NavBtn : MonoBehaviour
{
    DorvaraTouch touch;
    public float speed;

    void Update()
    {
        if (touch != null)
        {
            World.instance.camMovement.MovePosition(speed * Time.deltaTime);
            if (touch.touch.phase == TouchPhase.Ended || touch.touch.phase == TouchPhase.Canceled)
                touch = null;
        }
    }

    public void OnTouch(DorvaraTouch _touch)
    {
        touch = _touch;
    }
}
