// Stands in for the store (Unity IAP): it initialises with the products added and answers every purchase unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StoreController(listener, builder.products.ConvertAll(d => new Product(d)).ToArray());
            listener.OnInitialized(controller, new Extensions());
        }

        private class Extensions : IExtensionProvider
        {
        }

        private class StoreController : IStoreController
        {
            private readonly IStoreListener listener;

            public ProductCollection products { get; }

            public StoreController(IStoreListener listener, Product[] all)
            {
                this.listener = listener;
                products = new ProductCollection(all);
            }

            public void InitiatePurchase(string productId)
            {
                Product product = products.WithID(productId);
                if (product == null)
                {
                    Console.WriteLine("Store: unknown product " + productId);
                    return;
                }
                Console.WriteLine("Store: purchase of " + product.definition.id + " declined (unpaid)");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
