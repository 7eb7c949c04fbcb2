/*
 * Acts as a speaker button: while the music source loops it fires onClick, plays a click and shows
 * a pressed state, holding that state until the touch ends.
 */
using UnityEngine;
using CalneNor;
using UnityEngine.Events;

public class ItemSpeaker : ItemBehaviour
{
    public UnityEvent onClick;
    public UIAnimatedButton btn;
    [HideInInspector]
    public int touchCount = 0;

    private DorvaraTouch touch;

    public override void OnTouch(DorvaraTouch _touch)
    {
        // Every touch counts, looping or not; the 10th and 100th touches play alternate tracks.
        touchCount++;
        if (touchCount == 10)
            MusicController.instance.PlayBasketballOther(0);
        if (touchCount == 100)
            MusicController.instance.PlayBasketballOther(1);

        if (MusicController.instance.sourceMusic.loop)
        {
            btn.clicked = true;
            onClick.Invoke();
            touch = _touch;
            SoundController.instance.PlaySound(Sounds.ButtonClick);
        }
    }

    void Update()
    {
        if (touch != null)
        {
            if(touch.touch.phase == TouchPhase.Ended)
            {
                btn.clicked = false;
                touch = null;
            }
        }
    }
}
