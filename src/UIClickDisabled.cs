/*
 * On click, plays the NotEnough sound if this object's CanvasGroup is not interactable. A
 * CanvasGroup on this object is required.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIClickDisabled : MonoBehaviour, IPointerClickHandler {
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!GetComponent<CanvasGroup>().interactable)
        {
            SoundController.instance.PlaySound(Sounds.NotEnough);
        }
    }
}
