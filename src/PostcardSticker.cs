/*
 * A palette button that turns taps and drags into stamps. OnTouch resets the movement totals, and
 * Update adds up the absolute touch deltas until the touch ends or moves more than 40 pixels on
 * one axis.
 */
using UnityEngine;
using UnityEngine.UI;

public class PostcardSticker : MonoBehaviour
{
    public int index;
    public Image img;
    public UnityEngine.UI.Button btn;
    public GameObject adLock;
    private float clickTime = 0.2f;

    public DorvaraTouch touch;
    private float maxDiff;
    private float diffX;
    private float diffY;

    private void Start()
    {
        gameObject.AddComponent<BoxCollider2D>();
        maxDiff = 40;
    }

    public void OnTouch(DorvaraTouch _touch)
    {
        diffX = 0;
        diffY = 0;
        touch = _touch;
    }


    private void Update()
    {
        // While the ad lock shows, a tap only asks the controller to unlock this sticker, and no
        // stamp is made.
        if (adLock.activeSelf)
        {
            if (touch != null)
            {
                diffX += Mathf.Abs(touch.touch.deltaPosition.x);
                diffY += Mathf.Abs(touch.touch.deltaPosition.y);
                if (touch.touch.phase == TouchPhase.Ended)
                {
                    if (diffX < maxDiff && diffY < maxDiff)
                    {
                        PostcardController.instance.StickerUnlock(index);
                        PostcardController.instance.DisableScroll();
                    }

                    touch = null;
                    return;
                }
            }
            return;
        }


        if (touch != null)
        {
            diffX += Mathf.Abs(touch.touch.deltaPosition.x);
            diffY += Mathf.Abs(touch.touch.deltaPosition.y);

            if (touch.touch.phase == TouchPhase.Ended)
            {
                if (diffX < maxDiff && diffY < maxDiff)
                {
                    // A tap drops a stamp at the screen centre; a release after larger movement
                    // creates nothing.
                    Vector3 pos = new Vector3(Screen.width / 2, Screen.height / 2, -6);
                    PostcardController.instance.CreateStamp(index, pos);
                }

                touch = null;
                return;
            }

            // A mostly vertical drag, say 50 pixels up and 10 sideways, hands the live touch to a
            // new stamp so it follows the finger; horizontal drags create nothing here.
            if (diffY > maxDiff && diffX < maxDiff)
            {
                PostcardController.instance.CreateStamp(index, touch);
                touch = null;
                return;
            }
        }
    }
}
