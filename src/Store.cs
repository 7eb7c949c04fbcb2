/*
 * Singleton behind the store button. Start hides the button in any of several cases: eggs already
 * bought, a channel other than the one checked, an AB test group that is neither D nor E type, or
 * everything owned. A click opens one of two store popups depending on the AB group. Buying the
 * eggs product spawns the dragon and unicat shop items once each, guarded by a saved ShopDragon or
 * ShopUnicat flag.
 */
using UnityEngine;
using CalneNor;

public class Store : MonoBehaviour
{

    public static Store instance;

    public GameObject storePop;

    string IapKey = "Eggs";

    /// <summary>
    /// 头条更改三个店铺包
    /// </summary>
    public GameObject TTStore;


    void Awake()
    {
        // Set in Awake so PopupStore and VideoBox's callers can reach this object through
        // Store.instance. A second Store would replace the first.
        instance = this;
    }

    void Start()
    {
  

        // Already bought: the dragon eggs are spawned from shop data now and the unicat eggs 0.05
        // seconds later. The saved Shop flags stop any item from spawning twice.
        if (WJUtils.IsInAppPurchased(StoreTemplate.Tem(IapKey).IapId))
        {
            Debug.LogError("Spawn----------->");

            gameObject.SetActive(false);

            SpawnDragonEggs();

            Invoke("SpawnUnicatEggs",0.05f);

        }

        // These checks only ever deactivate, so the button stays visible only when every condition
        // passes.
        if (WJUtils.GetChannelName() != "HUAWEI")
        {
            gameObject.SetActive(false);
        }

        /**
		* 如果AB组套餐选择则关闭商店。
		*/
        if (DeerCSUtils.IsOpenABTest)
        {
            if (!DeerCSUtils.IsDType && !DeerCSUtils.IsEType)
            {
                gameObject.SetActive(false);
            }

            
        }
        
        if (PopupStore.IsAlreadyGetAll())
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {

    }

    public void OnStoreButtonClicked()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        if (PopupStore.IsAlreadyGetAll())
        {
            return;
        }
      
        // The D and E AB groups use TTStore. Everyone else sees storePop, and only on the one
        // channel checked in Start.
        if (DeerCSUtils.IsOpenABTest && (DeerCSUtils.IsDType || DeerCSUtils.IsEType))
        {
            if (TTStore != null) TTStore.SetActive(true);
        }
        else
        {
            if (storePop != null && WJUtils.GetChannelName() == "HUAWEI")
            {
                storePop.SetActive(true);
            }
        }
        // Runs whether or not a popup was opened.
        World.instance.DeactivateNoDecorateGroup();
    }

    public void StoreClose()
    {
        // StoreClose closes storePop and PopupStoreClose closes TTStore. Both restore the hidden
        // group and clear popupActive.
        storePop.SetActive(false);
        World.instance.ActivateNoDecorateGroup();
        World.instance.popupActive = false;
    }

    public void PopupStoreClose()
    {
        TTStore.SetActive(false);
        World.instance.ActivateNoDecorateGroup();
        World.instance.popupActive = false;
    }

    public void OnStoreBuyButtonClicked()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        // On the test channel, the eggs are granted without a purchase call and the product is
        // marked purchased directly.
        if (Common.CHANNEL_TEST)
        {
            InvokeSpawnDragon();

            Invoke("InvokeSpawnUnicat", 0.05f);

            SoundController.instance.PlaySound(Sounds.Buy);
            storePop.GetComponent<PopupController>().Close();
            gameObject.SetActive(false);
            WJUtils.SetInAppPurchased(StoreTemplate.Tem(IapKey).IapId, true);
            return;
        }
        // On a -1 tag, the eggs are granted and the popup is closed. Any other tag leaves
        // everything as it was.
        WJUtils.InAppPurchase(-1, StoreTemplate.Tem(IapKey).IapId,
        (callbackTag, callbackValue) =>
        {
            if (callbackTag == -1 || (callbackTag == -1 && callbackValue == "R"))
            {

                InvokeSpawnDragon();
                Invoke("InvokeSpawnUnicat", 0.05f);

                SoundController.instance.PlaySound(Sounds.Buy);
                storePop.GetComponent<PopupController>().Close();
                gameObject.SetActive(false);
            }
        });
    }

    /// <summary>
    /// Drigon刷出
    /// </summary>
    public void InvokeSpawnDragon()
    {
        // Example: for an item named Dragon the key is ShopDragon. Once that key reads 1, the item
        // is skipped here and in SpawnDragonEggs, so it spawns at most once across both. A
        // matching item that is already owned ends the whole method.
        foreach (ShopItemData item in World.instance.selectedShopItems)
        {
            if (item.name == "Dragon" && SavedData.GetInt("Shop" + item.name, 0) != 1)
            {
                if (item.owned)
                    return;
                World.instance.SpawnObject(item.spawnData, false);
                item.owned = true;
                SavedData.SetInt("Shop" + item.name, 1);
            }
        }
    }


    /// <summary>
    /// 生成无用蛋
    /// </summary>
    public void SpawnDragonEggs()
    {
        // Unlike InvokeSpawnDragon, this reads the full shopItems list and does not check owned.
        foreach (ShopItemData item in World.instance.shopItems)
        {
            if (item.name == "Dragon" && SavedData.GetInt("Shop" + item.name, 0) != 1)
            {
                World.instance.SpawnObject(item.spawnData, false);
                SavedData.SetInt("Shop" + item.name, 1);
            }
        }
    }

    /// <summary>
    /// 独角兽刷出
    /// </summary>
    public void InvokeSpawnUnicat()
    {
        foreach (ShopItemData item in World.instance.selectedShopItems)
        {
            if (item.name == "Unicat" && SavedData.GetInt("Shop" + item.name, 0) != 1)
            {
                if (item.owned)
                    return;
                World.instance.SpawnObject(item.spawnData, false);
                item.owned = true;
                SavedData.SetInt("Shop" + item.name, 1);
            }
        }
    }

    /// <summary>
    /// 生成独角兽蛋
    /// </summary>
    public void SpawnUnicatEggs()
    {
        foreach (ShopItemData item in World.instance.shopItems)
        {
            if (item.name == "Unicat" && SavedData.GetInt("Shop" + item.name, 0) != 1)
            {
                World.instance.SpawnObject(item.spawnData, false);
                SavedData.SetInt("Shop" + item.name, 1);
            }
        }
    }
}
