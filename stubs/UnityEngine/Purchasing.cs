// Stand-in for Unity Purchasing (UnityEngine.Purchasing) as src/Purchaser.cs calls it: a store that answers
// UNPAID. It initialises on the next frame with the products it was given; a purchase fails as cancelled by the
// user; a restore completes and finds nothing. Only tests may set StoreStandIn.paid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IPurchasingModule { }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(decimal price) { localizedPrice = price; localizedPriceString = "$" + price.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        public decimal localizedPrice { get; }
        public string localizedPriceString { get; }
        /// <summary>
        /// Always USD here; Unity reports the store's currency for the product.
        /// </summary>
        public string isoCurrencyCode => "USD";
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; metadata = new ProductMetadata(StoreStandIn.price); }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>
        /// Always true here, unlike Unity, where the store decides this per product.
        /// </summary>
        public bool availableToPurchase => true;
        public bool hasReceipt { get; internal set; }
    }

    public class ProductCollection
    {
        readonly Product[] products;
        internal ProductCollection(Product[] products) { this.products = products; }
        public Product[] all => products;
        public Product WithID(string id) => products.FirstOrDefault(p => p.definition.id == id || p.definition.storeSpecificId == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() => instance;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        /// <summary>
        /// Both modules are ignored; each call gives a new, empty builder.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!products.Any(p => p.id == id)) products.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// The store answers on the next frame, as the real one answers later (asynchronously).
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StoreStandIn.Store(listener, builder.products.Select(d => new Product(d)).ToArray());
            StoreStandIn.NextFrame(() => listener.OnInitialized(store, store));
        }
    }

    /// The store stand-in. Every product costs `price` (a plain stand-in price, not asked of any store).
    public static class StoreStandIn
    {
        /// Only tests may set this. False (the default): every purchase fails as cancelled by the user.
        /// True: a purchase succeeds and reaches the listener's ProcessPurchase. Engine.Reset sets it back to false.
        public static bool paid;
        public const decimal price = 0.99m;

        static GameObject runner;
        static readonly List<Action> pending = new List<Action>();
        static StoreStandIn() { Engine.Resetting += () => { paid = false; pending.Clear(); }; }

        /// Runs `answer` in the next frame's Update, from a hidden runner object.
        internal static void NextFrame(Action answer)
        {
            if (runner == null)
            {
                runner = new GameObject("StandIn.Store");
                runner.AddComponent<Runner>();
                Object.DontDestroyOnLoad(runner);
            }
            pending.Add(answer);
        }

        class Runner : MonoBehaviour
        {
            void Update()
            {
                var now = pending.ToArray();
                pending.Clear();
                foreach (var answer in now)
                    try { answer(); } catch (Exception ex) { Engine.LogException(ex); }
            }
        }

        internal sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            internal Store(IStoreListener listener, Product[] products) { this.listener = listener; this.products = new ProductCollection(products); }

            public ProductCollection products { get; }

            public void InitiatePurchase(string productId) => InitiatePurchase(products.WithID(productId));
            public void InitiatePurchase(Product product) => NextFrame(() =>
            {
                if (product == null) listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                else if (!paid) listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                else { product.hasReceipt = true; listener.ProcessPurchase(new PurchaseEventArgs(product)); }
            });

            public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;

            /// The restore completes and finds nothing to restore.
            public void RestoreTransactions(Action<bool> callback) => NextFrame(() => callback(true));
        }
    }
}
