/*
 * Each time it is enabled, pulses pivot between normal and 1.2 times size, but only while a locked
 * room item exists, the saved PlayedJumperAfterUpdate flag is 0 and all but two room items are
 * claimed, for example 8 of 10.
 */
using UnityEngine;
using CalneNor;

public class RoomItemNotification : MonoBehaviour
{
    public GameObject pivot;

    private void OnEnable()
    {
        if (ItemsDisplay.instance.LockedItemExists()
            && SavedData.GetInt("PlayedJumperAfterUpdate", 0) == 0
            && ItemsDisplay.instance.ClaimedItemCount() == ItemsDisplay.instance.roomItems.Count - 2)
            Show();
        else
            Hide();
    }

    private void Show()
    {
        pivot.SetActive(true);
        iTween.ScaleTo(pivot.gameObject, iTween.Hash(
                "scale", new Vector3(1.2f, 1.2f, 1.2f),
                "time", 1f,
                "looptype", iTween.LoopType.pingPong,
                "easetype", iTween.EaseType.easeInOutSine));
    }

    private void Hide()
    {
        pivot.SetActive(false);
    }
}
