// Stand-in for Unity IAP (UnityEngine.Purchasing) with a store that takes no payment: Initialize reports
// the configured products as available, and every purchase fails unpaid (OnPurchaseFailed with
// PaymentDeclined), delivered on a later frame as a real store does. Only a test may make it approve a
// purchase (UnityPurchasing.ApprovePurchasesForTests); then ProcessPurchase gets a Google Play style receipt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Only Consumable exists in this stub, while Unity IAP also has NonConsumable and
    /// Subscription.
    /// </summary>
    public enum ProductType { Consumable }
    /// <summary>
    /// This stub defines no reasons and Initialize never reports a failure, unlike Unity IAP, which
    /// calls OnInitializeFailed with reasons such as PurchasingUnavailable or NoProductsAvailable.
    /// </summary>
    public enum InitializationFailureReason { }
    /// <summary>
    /// PaymentDeclined is the only failure this stub defines or sends, while Unity IAP reports
    /// others, such as UserCancelled or ProductUnavailable.
    /// </summary>
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

    public interface IStoreConfiguration { }
    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() { return instance; }
    }

    /// <summary>Store-specific product ids: { id, store names... }.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) byStore[s] = id; }
        internal string For(string store) { return byStore.TryGetValue(store, out string id) ? id : null; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        readonly GooglePlayConfiguration googlePlay = new GooglePlayConfiguration();

        ConfigurationBuilder() { }
        /// <summary>
        /// The module is ignored in this stub, and the builder knows only the Google Play store.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            if (products.Exists(p => p.id == id)) return this;   // a product id is configured once
            // The store-specific id is always the Google Play one, or the product id when none is
            // given, as if the app always ran on Google Play; Unity IAP picks the id for the store
            // it runs on.
            products.Add(new ProductDefinition(id, storeIDs?.For(GooglePlay.Name) ?? id));
            return this;
        }

        /// <summary>
        /// Every configuration asked for is the one Google Play object, so asking for any other
        /// configuration interface throws InvalidCastException, where Unity IAP returns that
        /// store's configuration.
        /// </summary>
        public T Configure<T>() where T : IStoreConfiguration { return (T)(IStoreConfiguration)googlePlay; }

        class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            internal string publicKey;
            public void SetPublicKey(string key) { publicKey = key; }
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, string storeSpecificId) { this.id = id; this.storeSpecificId = storeSpecificId; }
        public string id { get; }
        public string storeSpecificId { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
        public bool availableToPurchase { get; internal set; }
        /// <summary>The store receipt (JSON) of the last approved purchase; null otherwise.</summary>
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        readonly List<Product> all;
        internal ProductCollection(List<Product> all) { this.all = all; }
        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Test switch, default false: every purchase fails unpaid. Only tests may set it (and must set it back);
        /// nothing in the host or the game sets it. When true, InitiatePurchase approves the purchase and
        /// calls ProcessPurchase with a receipt.
        /// </summary>
        public static bool ApprovePurchasesForTests;

        /// <summary>Seconds from the call to the store's answer.</summary>
        internal const float StoreDelay = 0.5f;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new List<Product>();
            // Every configured product is marked available at once, while in Unity IAP
            // availability comes from the store's product lookup.
            foreach (ProductDefinition d in builder.products) products.Add(new Product(d) { availableToPurchase = true });
            var store = new StoreController(listener, products);
            Console.WriteLine("[billing] initialize: " + products.Count + " products");
            Later(0f, () => listener.OnInitialized(store, store));
        }

        /// <summary>
        /// This only logs: no transaction log is kept, so there is nothing to clear.
        /// </summary>
        public static void ClearTransactionLog() { Console.WriteLine("[billing] clear transaction log"); }

        internal static void Later(float delay, Action deliver)
        {
            EngineHost.AddTimer(delay, false, () =>
            {
                try { deliver(); }
                catch (Exception ex) { Debug.LogException(ex); }
            }, null);
        }

        class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            readonly ProductCollection collection;
            int transactions;

            public StoreController(IStoreListener listener, List<Product> all)
            {
                this.listener = listener; collection = new ProductCollection(all);
            }

            public ProductCollection products { get { return collection; } }

            public void InitiatePurchase(Product product)
            {
                string id = product.definition.id;
                Console.WriteLine("[billing] purchase asked: " + id);
                Later(StoreDelay, () =>
                {
                    if (!ApprovePurchasesForTests)
                    {
                        Console.WriteLine("[billing] purchase failed: " + id + " (payment declined, nothing was paid)");
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                        return;
                    }
                    transactions++;
                    product.transactionID = "GPA.TEST-" + transactions;
                    product.receipt = Receipt(product, product.transactionID);
                    Console.WriteLine("[billing] purchase approved for tests: " + id);
                    // The returned PurchaseProcessingResult is ignored here, while in Unity IAP a
                    // Pending answer leaves the purchase open and the store delivers it again
                    // until it is confirmed.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                });
            }

            // Google Play's receipt as Unity IAP wraps it: Payload holds {"json": purchase data, "signature"}.
            static readonly JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            static string Receipt(Product product, string transactionId)
            {
                string purchase = JsonSerializer.Serialize(new Dictionary<string, object>
                {
                    ["orderId"] = transactionId,
                    ["packageName"] = Application.identifier,
                    ["productId"] = product.definition.storeSpecificId,
                    ["purchaseTime"] = new DateTimeOffset(EngineHost.Now).ToUnixTimeMilliseconds(),
                    ["purchaseState"] = 0,
                    ["purchaseToken"] = "test-token-" + transactionId,
                }, plain);
                // The signature is empty, so this receipt does not pass a Google Play signature
                // check the way a real store receipt does.
                string payload = JsonSerializer.Serialize(new Dictionary<string, string> { ["json"] = purchase, ["signature"] = "" }, plain);
                return JsonSerializer.Serialize(new Dictionary<string, string>
                {
                    ["Store"] = GooglePlay.Name, ["TransactionID"] = transactionId, ["Payload"] = payload,
                }, plain);
            }

            /// <summary>
            /// Every extension here is this controller, so only IAppleExtensions casts and any
            /// other extension type throws InvalidCastException, where Unity IAP returns the
            /// extension for that type.
            /// </summary>
            public T GetExtension<T>() where T : IStoreExtension { return (T)(IStoreExtension)this; }

            // Nothing was ever paid, so there is nothing to restore.
            public void RestoreTransactions(Action<bool> callback)
            {
                Console.WriteLine("[billing] restore transactions: nothing to restore");
                // Unity IAP calls ProcessPurchase for each restored purchase before this callback,
                // while here the callback gets true with none.
                Later(StoreDelay, () => callback(true));
            }
        }
    }
}
