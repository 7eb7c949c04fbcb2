/*
 * Turns a touch into a click. OnTouch stores the touch and its starting screen position, and
 * Update marks the button Clicked when that touch ends less than 50 pixels from where it began.
 * clicked() reports each click once, resetting the state and dropping the touch as it does.
 */
using UnityEngine;
using CalneNor;

public class Button : MonoBehaviour
{
    public DorvaraTouch touch;
    public ButtonState state;

    private Vector2 clickPos;

    void Awake()
    {
        state = ButtonState.Neutral;
    }

    public void OnTouch(DorvaraTouch _touch)
    {
        if (_touch == null)
        {
            return;
        }

        touch = _touch;

        clickPos = touch.screenPos;
    }

    // This can be called from outside to manually set the button state to clicked (ex. Inventory item usage)
    public virtual void SetClicked()
    {
        state = ButtonState.Clicked;
        touch = null;
    }

    public bool clicked()
    {
        bool clicked = state == ButtonState.Clicked;

        if (clicked) //auto reset
        {
            state = ButtonState.Neutral;
            touch = null;
        }

        return clicked;
    }

    public virtual void Update()
    {
        if (touch != null && touch.touch.phase == TouchPhase.Ended && Vector2.Distance(touch.screenPos, clickPos) < 50)
        {
            SetClicked();
        }
    }
}
