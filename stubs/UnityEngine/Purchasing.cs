// Stand-in of Unity IAP (UnityEngine.Purchasing), the billing service: it initializes and calls the listener back;
// every purchase is declined (OnPurchaseFailed) unless a test's own call has set approvePurchases, then ProcessPurchase is called.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Fakes the store in memory. Initialize gives the listener a Store later, through
    /// Engine.Later, and each purchase is also answered later. An id the builder never added fails
    /// with ProductUnavailable.
    /// </summary>
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        ProductUnavailable
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public interface IPurchasingModule
    {
    }

    public interface IExtensionProvider
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ProductDefinition
    {
        public string id;
    }

    public class Product
    {
        public ProductDefinition definition;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class ConfigurationBuilder
    {
        internal readonly HashSet<string> products = new HashSet<string>();

        /// <summary>
        /// The modules are ignored here, and AddProduct ignores the product type.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>set by a test's own call only: the store then approves purchases</summary>
        public static bool approvePurchases;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Initialization here never fails, and the listener gets null for the extensions.
            Engine.Later(() => listener.OnInitialized(new Store(listener, builder), null));
        }

        class Store : IStoreController
        {
            readonly IStoreListener listener;

            readonly ConfigurationBuilder builder;

            public Store(IStoreListener listener, ConfigurationBuilder builder)
            {
                this.listener = listener;
                this.builder = builder;
            }

            public void InitiatePurchase(string productId)
            {
                Product product = new Product { definition = new ProductDefinition { id = productId } };
                Engine.Later(() =>
                {
                    if (!builder.products.Contains(productId))
                    {
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    }
                    else if (approvePurchases)
                    {
                        listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                    }
                    else
                    {
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    }
                });
            }
        }
    }
}
