// Stand-in for Unity IAP, UnityEngine.Purchasing (the app stores: plain, see README). The store
// initialises at once with the products it is given and answers unpaid: a purchase the game starts
// stays pending, and nothing is bought, until a test pays or declines it through StandInStore (the
// stand-in's own control, not a Unity API). No store is reached.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, UserCancelled, PaymentDeclined, Unknown }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; private set; }
        public ProductType type { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; private set; }
        public bool availableToPurchase { get { return true; } }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        readonly List<Product> m_Products;
        internal ProductCollection(IEnumerable<Product> products) { m_Products = products.ToList(); }
        public Product[] all { get { return m_Products.ToArray(); } }
        public Product WithID(string id) { return m_Products.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; private set; }
    }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore.Open(listener, builder.Products);
        }
    }

    /// <summary>The stand-in's own control: the purchases waiting for payment, and a test's answer to them.</summary>
    public static class StandInStore
    {
        static IStoreListener s_Listener;
        static StoreController s_Controller;
        static readonly List<string> s_Pending = new List<string>();
        static int s_Transactions;

        /// <summary>Product ids of the purchases started and not yet paid or declined, oldest first.</summary>
        public static IList<string> PendingPurchases { get { return s_Pending.AsReadOnly(); } }

        internal static void Open(IStoreListener listener, IEnumerable<ProductDefinition> products)
        {
            s_Listener = listener;
            s_Pending.Clear();
            s_Controller = new StoreController(products.Select(d => new Product(d)));
            Debug.Log("Store stand-in: initialised with " + s_Controller.products.all.Length + " products");
            // The listener hears of success at once, inside UnityPurchasing.Initialize, whereas
            // Unity initialises asynchronously and calls back later.
            listener.OnInitialized(s_Controller, new ExtensionProvider());
        }

        internal static void Start(string productId)
        {
            Product product = s_Controller.products.WithID(productId);
            if (product == null)
            {
                s_Listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable)), PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (s_Pending.Contains(productId))
            {
                s_Listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending);
                return;
            }
            Debug.Log("Store stand-in: purchase of " + productId + " waits for payment");
            s_Pending.Add(productId);
        }

        /// <summary>A test pays the pending purchase of the product: the store hands it to the game.</summary>
        public static void Pay(string productId)
        {
            Product product = Take(productId);
            product.transactionID = "standin-" + (++s_Transactions);
            // The result ProcessPurchase returns is ignored here, so a Pending answer is neither
            // kept nor delivered again as Unity does.
            s_Listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        /// <summary>A test declines the pending purchase of the product: the store reports it failed.</summary>
        public static void Decline(string productId, PurchaseFailureReason reason = PurchaseFailureReason.UserCancelled)
        {
            s_Listener.OnPurchaseFailed(Take(productId), reason);
        }

        static Product Take(string productId)
        {
            if (!s_Pending.Remove(productId))
                throw new InvalidOperationException("No purchase of " + productId + " is pending.");
            return s_Controller.products.WithID(productId);
        }

        class StoreController : IStoreController
        {
            public StoreController(IEnumerable<Product> products) { this.products = new ProductCollection(products); }
            public ProductCollection products { get; private set; }
            public void InitiatePurchase(string productId) { Start(productId); }
            /// <summary>
            /// Does nothing in this stub, whereas in Unity it completes a purchase that
            /// ProcessPurchase left pending.
            /// </summary>
            public void ConfirmPendingPurchase(Product product) { }
        }

        class ExtensionProvider : IExtensionProvider { }
    }
}
