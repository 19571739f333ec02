// Stand-in for Unity IAP (UnityEngine.Purchasing), a store: no store is reached. It initializes
// on the next frame; a purchase fails on the next frame as unpaid, and a restore finds nothing.
// Only a test may set approvesPurchases, and then a purchase goes through.
using System;
using UnityEngine;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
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

    public class ProductDefinition
    {
        public string id;
    }

    public class ProductMetadata
    {
        /// <summary>
        /// Every product shows this fixed price here, while the real store fills it in from the
        /// shop.
        /// </summary>
        public string localizedPriceString = "0.99";
    }

    public class Product
    {
        public ProductDefinition definition = new ProductDefinition();
        public ProductMetadata metadata = new ProductMetadata();
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        /// <summary> False: every purchase is refused. Only a test sets it. </summary>
        public static bool approvesPurchases;

        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        /// <summary>
        /// The id and type are ignored and no product list is kept, so any id can be bought here.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type) { return this; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store { listener = listener };
            Engine.NextFrame(() => listener.OnInitialized(store, store));
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public IStoreListener listener;

            public void InitiatePurchase(string productId)
            {
                Product product = new Product();
                product.definition.id = productId;
                Engine.NextFrame(() =>
                {
                    // The returned result is ignored, so Pending leaves nothing open here as it
                    // would in the real store.
                    if (StandardPurchasingModule.approvesPurchases) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                    else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                });
            }

            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

            public void RestoreTransactions(Action<bool> callback)
            {
                Engine.NextFrame(() => callback(true));
            }
        }
    }
}
