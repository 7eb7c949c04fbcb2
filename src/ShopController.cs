/*
 * Drives the shop screen. RefreshShop lays out the buttons and reinitialises every item. Buy
 * spends coins or opens the get-coins popup, and Claim grants items when everything is unlocked,
 * otherwise asking the player to buy. CanPurchaseNewEgg controls the new-item notification.
 * Ownership is saved under "Shop" plus the item name, and items are matched to ShopItem by name.
 */
using CalneNor;
using UnityEngine;
using UnityEngine.UI;

public class ShopController : MonoBehaviour
{
    public NewItemNotification newItemNotification;
    public GameObject specialSmolsie;
    public GameObject specialSmolsieIAP;
    public Sprite specialAdultSprite;
    public Sprite specialEggSprite;

    public void RefreshShop()
    {
        SetLayout();

        foreach (ShopItemData itemData in World.instance.selectedShopItems)
        {
            itemData.InitShopButton();
        }
    }

    void SetLayout()
    {
        // With the gift collected, items 7 and 8 and items 4 and 10 keep 250 units between them
        // but leave a 460-unit gap in the middle where the special item sits. Without it, the four
        // items are spread about 290 apart.
        if (SavedData.GetInt("ChristmasGiftCollected", 0) == 1)
        {
            World.instance.selectedShopItems[7].uiGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(460.0f, -600.0f);
            World.instance.selectedShopItems[8].uiGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(710.0f, -600.0f);
            World.instance.selectedShopItems[4].uiGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(1170.0f, -600.0f);
            World.instance.selectedShopItems[10].uiGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(1420.0f, -600.0f);

            specialSmolsie.SetActive(true);
            specialSmolsieIAP.SetActive(true);

            // The special item shows the egg sprite until an adult polar bear exists.
            if (!HasAdultPolarBear())
            {
                specialSmolsie.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = specialEggSprite;
                specialSmolsieIAP.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = specialEggSprite;
            }
            else
            {
                specialSmolsie.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = specialAdultSprite;
                specialSmolsieIAP.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = specialAdultSprite;
            }
        }
        else
        {
            World.instance.selectedShopItems[7].uiGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(505.0f, -600.0f);
            World.instance.selectedShopItems[8].uiGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(795.0f, -600.0f);
            World.instance.selectedShopItems[4].uiGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(1084.0f, -600.0f);
            World.instance.selectedShopItems[10].uiGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(1375.0f, -600.0f);

            specialSmolsie.SetActive(false);
            specialSmolsieIAP.SetActive(false);
        }
    }

    bool HasAdultPolarBear()
    {
        for(int i = 0; i < World.instance.animals.Count; i++)
        {
            if(World.instance.animals[i].animalData.type == AnimalTypes.polarBear && World.instance.animals[i].animalData.lifeType == AnimalLifeTypes.Adult)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Finds the first item that can be bought, is not owned and is affordable. If the notification
    /// can be enabled, it shows that item only when at least one animal exists and the item's
    /// notif_ key is 0; otherwise the search moves on. If the notification is in any other state,
    /// it returns without hiding. Hide runs only when nothing returned early.
    /// </summary>
    public void CanPurchaseNewEgg()
    {
        foreach (ShopItemData itemData in World.instance.selectedShopItems)
        {
            if (itemData.canPurchase && !itemData.owned && World.instance._coinsBar.value >= itemData.price)
            {
                if (newItemNotification.state == NotificationState.CanBeEnabled)
                {
                    if (World.instance.animals.Count > 0 && SavedData.GetInt("notif_" + itemData.egg.name, 0) == 0)
                    {
                        newItemNotification.Show(NotificationType.NewShopItem, itemData.egg);
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
        }

        newItemNotification.Hide();
    }

    /// <summary>
    /// The loop keeps going after a match that cannot be paid for. Each matching unowned item that
    /// is too expensive triggers the not-enough feedback.
    /// </summary>
    void Buy(ShopItem item)
    {
        foreach (ShopItemData itemData in World.instance.selectedShopItems)
        {
            if (itemData.name == item.ToString())
            {
                // Buying is allowed only when coins cover the price and the item is not owned.
                if (World.instance._coinsBar.value >= itemData.price && !itemData.owned)
                {
                    itemData.Buy();
                    SavedData.SetInt("Shop" + item.ToString(), 1);
                    RefreshShop();
                    return;
                }
                else if (!itemData.owned)
                {
                    World.instance._coinsBar.CoinsNotEnough();
                    World.instance.OpenWatchAdGetCoinsPopUp();

                    SoundController.instance.PlaySound(Sounds.NotEnough);
                }
            }
        }
    }

    public void Claim(ShopItem item)
    {
        bool itemFound = false;
        // With unlock-all, a matching item is claimed and saved. If nothing matches, the method
        // returns silently without the buy prompt.
        if(World.instance.unlockAll)
        {
            foreach(ShopItemData itemData in World.instance.selectedShopItems)
            {
                if(itemData.name == item.ToString())
                {
                    itemData.Claim();
                    SavedData.SetInt("Shop" + item.ToString(), 1);
                    RefreshShop();
                    itemFound = true;
                    return;
                }
            }

            return;
        }

        if(!itemFound)
        {
            World.instance.IAPobject.NotifyToBuy();
        }
    }

    /// <summary>
    /// Parameterless entry points, each forwarding a fixed item to Buy.
    /// </summary>
    public void BuyPuppy()
    {
        Buy(ShopItem.Puppy);
    }

    public void BuyElephant()
    {
        Buy(ShopItem.Elephant);
    }

    public void BuyCow()
    {
        Buy(ShopItem.Cow);
    }

    public void BuyHorse()
    {
        Buy(ShopItem.Horse);
    }

    public void BuyBunny()
    {
        Buy(ShopItem.Bunny);
    }

    public void BuyPanda()
    {
        Buy(ShopItem.Panda);
    }

    public void BuyBear()
    {
        Buy(ShopItem.Bear);
    }

    public void BuyBoar()
    {
        Buy(ShopItem.Boar);
    }

    /// <summary>
    /// Parameterless entry points, each forwarding a fixed item to Claim.
    /// </summary>
    public void ClaimDeer()
    {
        Claim(ShopItem.Deer);
    }

    public void ClaimZebra()
    {
        Claim(ShopItem.Zebra);
    }

    public void ClaimSheep()
    {
        Claim(ShopItem.Sheep);
    }

    public void ClaimUnicorn()
    {
        Claim(ShopItem.Unicorn);
    }

    public void ClaimDragon()
    {
        Claim(ShopItem.Dragon);
    }

    public void ClaimUniCat()
    {
        Claim(ShopItem.Unicat);
    }
}
