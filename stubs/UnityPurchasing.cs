// Stand-in for the Unity In-App Purchasing service (UnityEngine.Purchasing and its Security
// receipt check). Not the store: it initializes at once with the builder's products, answers
// every purchase as unpaid (PaymentDeclined), and Apple's restore finds nothing to restore. The
// receipt check holds no key, so it refuses every receipt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined, UserCancelled, Unknown }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    /// <summary>The product's id in each store, by store name.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        internal readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, string store) => byStore[store] = id;
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => byStore.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductDefinition(string id, string storeSpecificId) { this.id = id; this.storeSpecificId = storeSpecificId; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public bool availableToPurchase { get; }
        public string receipt { get; }
        public Product(ProductDefinition definition, bool availableToPurchase, string receipt = null)
        {
            this.definition = definition;
            this.availableToPurchase = availableToPurchase;
            this.receipt = receipt;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> all;
        internal ProductCollection(List<Product> all) { this.all = all; }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        /// <summary>The store here is Apple's on Apple platforms, Google Play's elsewhere.</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            bool apple = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer;
            string storeId = storeIDs.byStore.TryGetValue(apple ? AppleAppStore.Name : GooglePlay.Name, out var s) ? s : id;
            products.Add(new Product(new ProductDefinition(id, storeId), true));
            return this;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, new ProductCollection(builder.products));
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; }
            public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

            /// <summary>Billing is not reached from here: every purchase comes back unpaid.</summary>
            public void InitiatePurchase(Product product) => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);

            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

            /// <summary>Nothing was bought, so the restore finishes with nothing to restore.</summary>
            public void RestoreTransactions(Action<bool> callback) => callback(true);
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    /// <summary>The project's Google Play key: none is held here.</summary>
    public static class GooglePlayTangle
    {
        public static byte[] Data() => new byte[0];
    }

    /// <summary>Apple's root certificate: none is held here.</summary>
    public static class AppleTangle
    {
        public static byte[] Data() => new byte[0];
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        /// <summary>With no key to check a signature against, no receipt can be proven, so every one is refused.</summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt) =>
            throw new IAPSecurityException("The receipt can't be validated: no store key is held.");
    }
}
