/*
 * Close hides the assigned popup and plays the exit sound.
 */
using UnityEngine;

public class UIButtonClosePopupOnClick : MonoBehaviour
{

    public PopupBase popup;

    public void Close()
    {
        popup.Hide();
        SoundController.instance.PlaySound(Sounds.ButtonExit);
    }
}
