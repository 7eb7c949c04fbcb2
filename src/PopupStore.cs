/*
 * Store popup for in-app purchases. OnEnable shows either the buy button or the purchased marker
 * for each product, based on saved purchase state, and holds back the close button for two
 * seconds. Each click handler sends a start event and calls WJUtils.InAppPurchase. Its callback
 * then either unlocks the product, records tracking and a SavedData flag, or records a failure
 * event. After a purchase, IsAlreadyGetAll decides whether everything is owned; if so, the store
 * button is hidden and the popup closed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CalneNor;
using TORVILOR;

public class PopupStore : MonoBehaviour
{
    public PopupController popupController;
    public GameObject storeButton;
    /// <summary>
    /// Buy buttons. Each one except removeAds is paired with a purchased_ marker that takes its
    /// place once the product is bought.
    /// </summary>
    public GameObject getFenrefen, getRevive, getGold, getHatch, removeAds;
    public GameObject purchased_Fenrefen, purchased_Revive, purchased_Gold, purchased_Hatch;

    public GameObject close_Button;


    void OnEnable()
    {
        if (IsAlreadyGetFenrefenSuit())
        {
            getFenrefen.SetActive(false);
            purchased_Fenrefen.SetActive(true);
        }
        else
        {
            getFenrefen.SetActive(true);
            purchased_Fenrefen.SetActive(false);
        }

        if (IsAlreadyGetRevive())
        {
            getRevive.SetActive(false);
            purchased_Revive.SetActive(true);
        }
        else
        {
            getRevive.SetActive(true);
            purchased_Revive.SetActive(false);
        }

        if (IsAlreadyGetGold())
        {
            getGold.SetActive(false);
            purchased_Gold.SetActive(true);
        }
        else
        {
            getGold.SetActive(true);
            purchased_Gold.SetActive(false);
        }

        if (IsAlreadyGetHatch())
        {
            getHatch.SetActive(false);
            purchased_Hatch.SetActive(true);
        }
        else
        {
            getHatch.SetActive(true);
            purchased_Hatch.SetActive(false);
        }

        // This method only hides removeAds, and nothing in this class shows it again.
        if (IsAlreadyRemoveAds())
        {
            removeAds.SetActive(false);
        }

        close_Button.SetActive(false);
        // Invoke calls the method by its name, so renaming DelayShowCloseButton breaks this delay
        // without any compile error.
        Invoke("DelayShowCloseButton", 2.0f);
    }

    void DelayShowCloseButton()
    {
        close_Button.SetActive(true);
    }

    IEnumerator DelayedCoinReward()
    {
        // This part runs as soon as the coroutine starts; the coin effects follow half a second
        // later.
        if (World.instance.videoBox != null) World.instance.videoBox.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        // This transform's position is treated as a screen point, shifted 50 pixels each way, and
        // turned into world points for the left and right coin bursts.
        World.instance._coinsBar.AddPurchaseCoinLeft(
        World.instance.gameCamera.ScreenToWorldPoint((transform.position - new Vector3(50, 0, 0))));
        World.instance._coinsBar.AddPurchaseCoinRight(
            World.instance.gameCamera.ScreenToWorldPoint((transform.position + new Vector3(50, 0, 0))));
        // The all-owned check happens here, after the delay, rather than directly in the Gold
        // handler.
        if (IsAlreadyGetAll())
        {
            storeButton.SetActive(false);
            Store.instance.PopupStoreClose();
        }
    }

    /**
		*内购全部购买
	*/
    public void OnGetAllClicked()
    {
        // Tracking status 0 marks the attempt. The success branch sends 1 and the failure branch
        // sends 2, each with the same product code passed to SetIapData.
        TORVILOR.MagicTavernHelper.Track("iap", 0, "", 1, 1);
        CalneNor.CalneNor.instance.SetIapData(1, 1);
        WJUtils.InAppPurchase(-1, StoreTemplate.Tem("GetAll").IapId,
        (callbackTag, callbackValue) =>
        {
            // Any callback whose tag is -1 counts as success; every other tag takes the failure
            // branch.
            if (callbackTag == -1 || (callbackTag == -1 && callbackValue == "R"))
            {
                SoundController.instance.PlaySound(Sounds.Buy);
                // The bundle includes ad removal, so ads are switched off here as well as in the
                // NoAds handler.
                WJUtils.SetAdsRemoved(true);
                WJUtils.HideAds();
                storeButton.SetActive(false);
                
                // The bundle also grants unicat eggs. SpawnUnicatEggs spawns them only while the
                // saved ShopUnicat flag is not 1.
                Store.instance.SpawnUnicatEggs();
                StartCoroutine(DelayedCoinReward());
                TORVILOR.MagicTavernHelper.Track("iap", 1, "", 1, 1);
                TORVILOR.MagicTavernHelper.Track("pay", 1, "畅玩包", "12,CNY");
                // Marks the bundle as bought. For this path, the IsAlreadyGetAll check runs inside
                // DelayedCoinReward.
                SavedData.SetInt(StoreTemplate.Tem("GetAll").IapId, 1);
            }
            else
            {
                TORVILOR.MagicTavernHelper.Track("iap", 2, 2, 1, 1);
            }
        });
    }

    /**
		*内购无广告
	*/
    public void OnNoAdsClicked()
    {
        TORVILOR.MagicTavernHelper.Track("iap", 0, "", 23, 1);
        CalneNor.CalneNor.instance.SetIapData(23, 1);
        WJUtils.InAppPurchase(-1, StoreTemplate.Tem("NoAds").IapId,
        (callbackTag, callbackValue) =>
        {
            if (callbackTag == -1 || (callbackTag == -1 && callbackValue == "R"))
            {
                SoundController.instance.PlaySound(Sounds.Buy);
                removeAds.SetActive(false);
                WJUtils.SetAdsRemoved(true);
                WJUtils.HideAds();
                TORVILOR.MagicTavernHelper.Track("iap", 1, "", 23, 1);
                TORVILOR.MagicTavernHelper.Track("pay", 1, "移除广告(插屏&banner)", "1,CNY");
                SavedData.SetInt(StoreTemplate.Tem("NoAds").IapId, 1);

                if (IsAlreadyGetAll())
                {
                    storeButton.SetActive(false);
                    Store.instance.PopupStoreClose();
                }
            }
            else
            {
                TORVILOR.MagicTavernHelper.Track("iap", 2, 2, 23, 1);
            }
        });
    }

    /**
		*内购 莉比公主套装
	*/
    public void OnFenrefenSuitClicked()
    {
        TORVILOR.MagicTavernHelper.Track("iap", 0, "", 5, 1);
        CalneNor.CalneNor.instance.SetIapData(5, 1);
        // Records in PlayerPrefs that this purchase started from this popup. The Gold, Hatch and
        // Revive handlers write their own keys the same way.
        PlayerPrefs.SetInt("SuitIapSource", 1);
        WJUtils.InAppPurchase(-1, StoreTemplate.Tem("Suit").IapId,
        (callbackTag, callbackValue) =>
        {
            if (callbackTag == -1 || (callbackTag == -1 && callbackValue == "R"))
            {
                SoundController.instance.PlaySound(Sounds.Buy);
                getFenrefen.SetActive(false);
                purchased_Fenrefen.SetActive(true);

                TORVILOR.MagicTavernHelper.Track("iap", 1, "", 5, 1);
                TORVILOR.MagicTavernHelper.Track("pay", 1, "莉比公主套装", "2,CNY");
                SavedData.SetInt(StoreTemplate.Tem("Suit").IapId, 1);

                if (IsAlreadyGetAll())
                {
                    storeButton.SetActive(false);
                    Store.instance.PopupStoreClose();
                }
            }
            else
            {
                TORVILOR.MagicTavernHelper.Track("iap", 2, 2, 5, 1);
            }
        });
    }

    /**
		*内购 无限金币
	*/
    public void OnGetGoldClicked()
    {
        TORVILOR.MagicTavernHelper.Track("iap", 0, "", 3, 1);
        CalneNor.CalneNor.instance.SetIapData(3, 1);
        PlayerPrefs.SetInt("GoldIapSource", 1);
        WJUtils.InAppPurchase(-1, StoreTemplate.Tem("Gold").IapId,
        (callbackTag, callbackValue) =>
        {
            if (callbackTag == -1 || (callbackTag == -1 && callbackValue == "R"))
            {
                SoundController.instance.PlaySound(Sounds.Buy);
                // Gold also plays the coin reward, which runs the all-owned check after its delay.
                StartCoroutine(DelayedCoinReward());
                getGold.SetActive(false);
                purchased_Gold.SetActive(true);
                TORVILOR.MagicTavernHelper.Track("iap", 1, "", 3, 1);
                TORVILOR.MagicTavernHelper.Track("pay", 1, "无限金币", "6,CNY");
                SavedData.SetInt(StoreTemplate.Tem("Gold").IapId, 1);

            }
            else
            {
                TORVILOR.MagicTavernHelper.Track("iap", 2, 2, 3, 1);
            }
        });
    }

    /**
		*内购 无限秒孵化
	*/
    public void OnGetHatchClicked()
    {
        TORVILOR.MagicTavernHelper.Track("iap", 0, "", 2, 1);
        CalneNor.CalneNor.instance.SetIapData(2, 1);
        PlayerPrefs.SetInt("HatchIapSource", 1);
        WJUtils.InAppPurchase(-1, StoreTemplate.Tem("Hatch").IapId,
        (callbackTag, callbackValue) =>
        {
            if (callbackTag == -1 || (callbackTag == -1 && callbackValue == "R"))
            {
                SoundController.instance.PlaySound(Sounds.Buy);
                getHatch.SetActive(false);
                purchased_Hatch.SetActive(true);

                TORVILOR.MagicTavernHelper.Track("iap", 1, "", 2, 1);
                TORVILOR.MagicTavernHelper.Track("pay", 1, "无限秒孵化", "9,CNY");
                SavedData.SetInt(StoreTemplate.Tem("Hatch").IapId, 1);

                if (IsAlreadyGetAll())
                {
                    storeButton.SetActive(false);
                    Store.instance.PopupStoreClose();
                }
            }
            else
            {
                TORVILOR.MagicTavernHelper.Track("iap", 2, 2, 2, 1);
            }
        });
    }

    /**
		*内购 无限复活
	*/
    public void OnGetReviveClicked()
    {
        TORVILOR.MagicTavernHelper.Track("iap", 0, "", 4, 1);
        CalneNor.CalneNor.instance.SetIapData(4, 1);
        PlayerPrefs.SetInt("ReviveIapSource", 1);
        WJUtils.InAppPurchase(-1, StoreTemplate.Tem("Revive").IapId,
        (callbackTag, callbackValue) =>
        {
            if (callbackTag == -1 || (callbackTag == -1 && callbackValue == "R"))
            {
                SoundController.instance.PlaySound(Sounds.Buy);
                getRevive.SetActive(false);
                purchased_Revive.SetActive(true);

                TORVILOR.MagicTavernHelper.Track("iap", 1, "", 4, 1);
                TORVILOR.MagicTavernHelper.Track("pay", 1, "无限复活", "3,CNY");
                SavedData.SetInt(StoreTemplate.Tem("Revive").IapId, 1);

                if (IsAlreadyGetAll())
                {
                    storeButton.SetActive(false);
                    Store.instance.PopupStoreClose();
                }
            }
            else
            {
                TORVILOR.MagicTavernHelper.Track("iap", 2, 2, 4, 1);
            }
        });
    }


    /// <summary>
    /// Besides answering, this writes state. When all five single products are owned, the bundle is
    /// marked purchased in WJUtils and SavedData. Example: owning Suit, Gold, Hatch and Revive but
    /// not NoAds returns false and writes nothing.
    /// </summary>
    public static bool IsAlreadyGetAll()
    {
        if (Common.IsPurchasedIapId(StoreTemplate.Tem("GetAll").IapId))
        {
            return true;
        }

        // Stops at the first product that is not owned.
        bool allGetted = IsAlreadyGetFenrefenSuit()
        && IsAlreadyGetGold()
        && IsAlreadyGetHatch()
        && IsAlreadyGetRevive()
        && IsAlreadyRemoveAds();

        if (allGetted == true)
        {
            WJUtils.SetInAppPurchased(StoreTemplate.Tem("GetAll").IapId, true);
            SavedData.SetInt(StoreTemplate.Tem("GetAll").IapId, 1);
        }

        return allGetted;
    }

    public static bool IsAlreadyGetFenrefenSuit()
    {
        return Common.IsPurchasedIapId(StoreTemplate.Tem("Suit").IapId);
    }

    public static bool IsAlreadyGetGold()
    {
        return Common.IsPurchasedIapId(StoreTemplate.Tem("Gold").IapId);
    }

    public static bool IsAlreadyGetHatch()
    {
        return Common.IsPurchasedIapId(StoreTemplate.Tem("Hatch").IapId);
    }

    public static bool IsAlreadyGetRevive()
    {
        return Common.IsPurchasedIapId(StoreTemplate.Tem("Revive").IapId);
    }

    public static bool IsAlreadyRemoveAds()
    {
        return Common.IsPurchasedIapId(StoreTemplate.Tem("NoAds").IapId);
    }
}
