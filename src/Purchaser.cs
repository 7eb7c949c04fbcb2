using System;
using System.Collections.Generic;
using CalneNor;
using UnityEngine;
using UnityEngine.Purchasing;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{
    public static string PRODUCT_UNLOCK_ALL = "com.calnenor.app.smolsiesmycutepethouse.free.unlock_all";
    public static string PRODUCT_NO_ADS     = "com.calnenor.app.smolsiesmycutepethouse.free.no_ads";
    // Unity IAP objects
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    private ProductCollection m_prodColl;
    private static List<IAPData> products;

    public static Purchaser instance;
    void Awake()
    {
        instance = this;
        Init();
    }

    // Check if IAP systems are initialized and ready
    public bool IAPInitialized() {
        return IsInitialized();
    }

    internal void Init()
    {
        // If we haven't set up the Unity Purchasing reference
        if(m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        
        // Add a product to sell / restore by way of its identifier.
        Debug.Log("Initializing purchases");
        builder.AddProduct(PRODUCT_UNLOCK_ALL, ProductType.NonConsumable);
        builder.AddProduct(PRODUCT_NO_ADS, ProductType.NonConsumable);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyNoAds()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        World.instance.SetIAPFade(0.5f);
        // Buy non-consumable product
        BuyProductID(PRODUCT_NO_ADS);
    }

    public void BuyUnlockAll()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        World.instance.SetIAPFade(0.5f);
        // Buy non-consumable product
        BuyProductID(PRODUCT_UNLOCK_ALL);
    }

    public void BuyProductID(string productId) {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            print("Purchaser::BuyProductID(" + productId + ")");
            // ... look up the Product reference with the general product identifier and the Purchasing
            // system's products collection.
            var product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                World.instance.SetIAPFade(0);
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet.
            Debug.Log("BuyProductID FAIL. Not initialized.");
            World.instance.SetIAPFade(0);
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google.
    // Apple currently requires explicit purchase restoration for IAP.
    public void RestorePurchases(bool _playSound = true)
    {
        if(_playSound) SoundController.instance.PlaySound(Sounds.ButtonClick);
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        World.instance.SetIAPFade(0.5f);
        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                World.instance.SetIAPFade(0);
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            World.instance.SetIAPFade(0);
        }
    }

    #region IAP implementations
    // 
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;

        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        // Obtain all products, already gathered locally, corresponding to your product roster
        m_prodColl = m_StoreController.products;

        Debug.Log("\n Purchaser::OnInitialized() PASS. Total products: " + m_prodColl.all.Length);

        // Prepare list
        products = new List<IAPData>();

        Debug.Log("\n Purchaser::OnInitialized() PASS. Total products: " + m_prodColl.all.Length);

        foreach (Product prod in m_prodColl.all)
        {
            string priceString = prod.metadata.localizedPrice.ToString() + " " + prod.metadata.isoCurrencyCode;

            IAPData iapData = new IAPData(
                prod.definition.id,
                prod.hasReceipt,
                priceString
            );

            print("\n Purchaser::ProcessPurchase() " + prod.definition.id + " purchased: " + prod.hasReceipt);
            products.Add(iapData);

            if (string.Equals(iapData.id, PRODUCT_UNLOCK_ALL, StringComparison.OrdinalIgnoreCase))
            {
                World.instance.IAPobject.InitPrice();
            }
            if (string.Equals(iapData.id, PRODUCT_NO_ADS, StringComparison.OrdinalIgnoreCase))
            {
                World.instance.SetNoAdsPrice();
            }
        }

        // Auto-restore purchases (IAPobject was assigned before our IAP was done initializing)
        RestorePurchases(false);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // The unlock-all product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_UNLOCK_ALL, StringComparison.OrdinalIgnoreCase))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            World.instance.FinalizeUnlockAllIAP();
            SavedData.SetInt(PRODUCT_UNLOCK_ALL, 1);
            SoundController.instance.PlaySound(Sounds.Buy);
            World.instance.SetIAPFade(0);
            World.instance.TrackPurchase();
            foreach (IAPData ppp in products)
            {
                if (String.Equals(args.purchasedProduct.definition.id, ppp.id, StringComparison.OrdinalIgnoreCase))
                {
                    print("Purchaser::ProcessPurchase() ->>>>>>>>>> SetPurchased() " + ppp.id);
                    ppp.SetPurchased();
                }
            }

        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_NO_ADS, StringComparison.OrdinalIgnoreCase))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The non-consumable item has been successfully purchased, grant this item to the player.
            World.instance.FinalizeUnlockNoAds();
            SavedData.SetInt(PRODUCT_NO_ADS, 1);
            SoundController.instance.PlaySound(Sounds.Buy);
            World.instance.SetIAPFade(0);
            World.instance.TrackNoAdsPurchase();
            foreach (IAPData ppp in products)
            {
                if (String.Equals(args.purchasedProduct.definition.id, ppp.id, StringComparison.OrdinalIgnoreCase))
                {
                    print("Purchaser::ProcessPurchase() ->>>>>>>>>> SetPurchased() " + ppp.id);
                    ppp.SetPurchased();
                }
            }
        }       
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchases.
        return PurchaseProcessingResult.Complete;
    }


    public bool IsPurchased(string productId)
    {
        return (IsInitialized()) && (GetProduct(productId).purchased == true);
    }


    public IAPData GetProduct(string _id)
    {
        if (products == null) return null;

        for (int i = 0; i < products.Count; i++)
        {
            if (products[i].id == _id)
            {
                return products[i];
            }
        }

        return null;
    }

    internal string GetPriceString(string _purchaseID)
    {
        if (products == null) return "-";

        // Find item from products list by id
        IAPData p = GetProduct(_purchaseID);
        if (p != null)
        {
            return p.priceString;
        }

        return "-";
    }


    // 
    // --- IStoreListener
    //

    // IStoreListener
    public void OnInitializeFailed(InitializationFailureReason error) {
        // Purchasing set-up has not succeeded. Check InitializationFailureReason for further information.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    // IStoreListener
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        // A product purchase attempt did not succeed. Check PurchaseFailureReason for more detail.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        World.instance.SetIAPFade(0);
    }
    #endregion
}
