/*
 * Plays a note when touched: it spawns the poof effect half a unit lower in z, plays the clip at
 * the note's x position and starts the scale lerp.
 */
using UnityEngine;

public class InstrumentNote : MonoBehaviour
{
    public AudioClip clipNote;
    public LerpScale lerpScale;
    public Collider2D myCollider;
    public DorvaraTouch touch;

    public void SetTouch(DorvaraTouch _touch)
    {
        // A note already held by a touch ignores further touches until ClearTouch runs or Update
        // sees that touch end.
        if (touch != null)
            return;

        touch = _touch;
        Play();
    }

    public void Play()
    {
        //Instantiate Tap Fx
        GameObject fx;
        fx = Instantiate(World.instance.poofFX, transform);

        fx.transform.localPosition = new Vector3(0F, 0F, -0.5F);

        SoundController.instance.PlaySoundCustomPitch(clipNote, 1f, 0f, transform.position.x);
        lerpScale.StartLerp();
    }

    public void ClearTouch()
    {
        touch = null;
    }

    private void Update()
    {
        if (touch != null && touch.touch.phase == TouchPhase.Ended)
        {
            touch = null;
            return;
        }
    }
}
