// Stands in for the store's (Unity IAP) products: no prices.
using System;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; }
        public ProductType type { get; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; } = "";
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();

        public Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; }

        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product WithID(string id)
        {
            return Array.Find(all, p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }
}
