/*
 * Holds one shop entry and builds its UI. InitShopButton shows the egg sprite. If the item can be
 * bought and is not owned, it shows a price tag that pulses when the coin balance covers the
 * price; otherwise it hides the tag and dims unpurchasable items. Buy and Claim spawn the item
 * through World, play the buy sound, mark it owned, show the top banner and close the shop. Only
 * Buy also saves an animal flag, hides the price tag and removes coins.
 */
using UnityEngine;
using UnityEngine.UI;
using CalneNor;

[System.Serializable]
public class ShopItemData
{
    public string name;
    public int price;

    [HideInInspector]
    public Text priceField;
    [HideInInspector]
    public UnityEngine.UI.Button priceButton;

    public GameObject uiGO;
    public SpawnData spawnData;
    public bool canPurchase;

    public bool iapPurchase;
    public bool owned;

    public Sprite egg;
    public Sprite grownUp;

    [HideInInspector]
    public Image active;

    public void InitShopButton()
    {
        InitNoIAPShop();

    }

    void InitNoIAPShop()
    {
        // Expects the item's Image to be the first child of uiGO's first child.
        active = uiGO.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>();
        active.overrideSprite = egg;
        active.color = Color.white;
        active.SetNativeSize();

        // Enlarges the native size by 1.8, so 100x80 becomes 180x144.
        active.rectTransform.sizeDelta = new Vector2(active.rectTransform.sizeDelta.x * 1.8f, active.rectTransform.sizeDelta.y * 1.8f);

        if (canPurchase && !owned)
        {

            // The price button must be the last child of uiGO.
            priceButton = uiGO.transform.GetChild(uiGO.transform.childCount - 1).GetComponent<UnityEngine.UI.Button>();


            LerpScale priceScaler = priceButton.GetComponent<LerpScale>();

            // Get constant animation for price tag  

            if (World.instance._coinsBar.value >= price)
            {
                if (priceScaler != null)
                {
                    // A count of 0 makes the tag pulse endlessly, at speed 2.8 with a 0.2 scale
                    // increase.
                    priceScaler.StartCustomLerp(LerpState.Lerp, 2.8f, 0, 0.2f);
                }
                
            }
            else
            {
                if (priceScaler != null)
                {
                    priceScaler.EndLerp();
                }
            }
                
           

            // The price text is the button's second-to-last child.
            priceField = priceButton.transform.GetChild(priceButton.transform.childCount - 2).GetComponent<Text>();
            priceField.text = price.ToString();
        }
        else // SETTING OWNED PARAMETERS : set for a chance for player to buy an item on accident deleting BUY price canvas : finished
        {

            priceButton = uiGO.transform.GetChild(uiGO.transform.childCount - 1).GetComponent<UnityEngine.UI.Button>();
            if (priceButton != null)
                priceButton.gameObject.SetActive(false);

            if (!canPurchase)
            {
                // Unpurchasable items are drawn at half opacity, unless the unlock-all purchase is
                // saved as 1, which restores full opacity.
                active.color = new Color(1, 1, 1, 0.5f);
            }

            // Also enable non opaque objects if unlock all purchase was made
            if (iapPurchase && SavedData.GetInt(Purchaser.PRODUCT_UNLOCK_ALL) == 1)
            {
                active.color = new Color(1, 1, 1, 1);
            }

        }

        // Uses the Image object's name to look up the life type. Adults drop the egg override and
        // return to the Image's own sprite.
        AnimalLifeTypes _lifeType = World.instance.GetAnimalLifeType(active.name);

        // BASED ON ANIMAL CHECK, (EGG/ARML/ADULT) SPRITE IS ASSIGNED
        if (_lifeType != AnimalLifeTypes.Null)
        {
            if (_lifeType == AnimalLifeTypes.Adult)
            {
                active.overrideSprite = null;
                active.SetNativeSize();
            }

            active.color = Color.white;
        }
    }

    public void Buy()
    {
        if (owned)
            return;

        

        
        World.instance.SpawnObject (spawnData, false);

        

        // For animals, saves 0 under the animal type's name.
        if (spawnData.spawnType == SpawnType.Animal)
             SavedData.SetInt(spawnData.animalType.ToString(), 0);

        SoundController.instance.PlaySound(Sounds.Buy);

        // Hides uiGO's last child, which is the price tag.
        uiGO.transform.GetChild(uiGO.transform.childCount - 1).gameObject.SetActive(false);
        World.instance._coinsBar.RemoveCoins(price);
        owned = true;
        BannerLogic.ShowBanner(Common.AdsPosition.Top, false);

        World.instance.ShopClose();
    }

    public void Claim()
    {
        if (owned)
            return;
        // Claim leaves coins and the price tag untouched.
        World.instance.SpawnObject(spawnData, false);

        SoundController.instance.PlaySound(Sounds.Buy);
        owned = true;
        BannerLogic.ShowBanner(Common.AdsPosition.Top, false);

        World.instance.ShopClose();
    }
}
