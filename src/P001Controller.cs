/*
 * Manages the coin balance used to unlock items and the popup offered when coins run short. Start
 * loads the saved coin count into the coin bar. TryUnlockWithCoin either spends coins or opens the
 * popup, and the open and hide methods toggle the popups together with a full-screen input
 * blocker. Other scripts reach the controller through the static instance.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class P001Controller : MonoBehaviour
{
    public static P001Controller instance;

    public GameObject canvas;
    public GameObject prefabCoin;

    public CoinsBar coinsBar;
    public UnityEngine.UI.Image inputBlock;

    public PopupController watchAdGetCoinsPopup;
    public PopupController watchAdGetCoinsPopupPurchase;

    private void Awake()
    {
        // Deactivates itself unless IsOpenABTest holds together with IsDType or IsEType, but still
        // assigns instance in that case. Start does not run while the object is inactive.
        if (!DeerCSUtils.IsOpenABTest || (!DeerCSUtils.IsDType && !DeerCSUtils.IsEType))
        {
            gameObject.SetActive(false);
        }
        instance = this;
        inputBlock.raycastTarget = false;
    }

    void Start()
    {
        coinsBar.value = CalneNor.SavedData.GetInt("Coins", 0);
        coinsBar.text.text = coinsBar.value.ToString();
    }

    public bool TryUnlockWithCoin(int coinNumber)
    {
        // Zero or negative prices are rejected without touching the balance.
        if (coinNumber <= 0)
        {
            return false;
        }

        if (coinsBar.value >= coinNumber)
        {
            coinsBar.RemoveCoins(coinNumber);
            SoundController.instance.PlaySound(Sounds.Buy);
            return true;
        }
        else
        {
            coinsBar.CoinsNotEnough();
            SoundController.instance.PlaySound(Sounds.NotEnough);
            OpenWatchAdGetCoinsPopup();
            return false;
        }
    }

    public void OpenWatchAdGetCoinsPopup()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        // No popup opens once the Gold product is owned, although the click sound has already
        // played.
        if (Common.IsPurchasedIapId(StoreTemplate.Tem("Gold").IapId))
        {
            return;
        }
        if (DeerCSUtils.IsOpenABTest)
        {
            if (DeerCSUtils.IsDType || DeerCSUtils.IsEType)
            {
                watchAdGetCoinsPopupPurchase.gameObject.SetActive(true);
            }
            else
            {
                watchAdGetCoinsPopup.gameObject.SetActive(true);
            }
        }
        else
        {
            watchAdGetCoinsPopup.gameObject.SetActive(true);
        }
        // Blocks clicks behind the popup until HideWatchAdGetCoinsPopup clears it.
        inputBlock.raycastTarget = true;
    }

    public void HideWatchAdGetCoinsPopup()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        inputBlock.raycastTarget = false;
        watchAdGetCoinsPopupPurchase.gameObject.SetActive(false);
        watchAdGetCoinsPopup.gameObject.SetActive(false);
    }
}
