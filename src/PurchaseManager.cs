/*
 * Registers one non-consumable product and four consumable products with Unity IAP in Awake, and
 * also acts as the store listener. After OnInitialized stores the controller, CostProduct reads a
 * product's localized price and BuyProduct starts a purchase. Every purchase the store delivers is
 * passed to the static OnPurchaseConsumable event and then confirmed as Complete. Before
 * initialization, or after it fails, a price request returns an empty string and a buy request is
 * only logged.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class PurchaseManager : MonoBehaviour, IStoreListener
{
    private IStoreController m_StoreController;

    public static event Action<PurchaseEventArgs> OnPurchaseConsumable;

    void Awake()
    {
        // Магазин подписывается заново при каждой загрузке: подписчики прошлой сцены уничтожены
        OnPurchaseConsumable = null;

        // Товары магазина
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct("no_ads", ProductType.NonConsumable);
        builder.AddProduct("money_add", ProductType.Consumable);
        builder.AddProduct("money_add_10000", ProductType.Consumable);
        builder.AddProduct("money_add_15000", ProductType.Consumable);
        builder.AddProduct("money_add_50000", ProductType.Consumable);
        UnityPurchasing.Initialize(this, builder);
    }

    // Цена товара
    public string CostProduct(string productId)
    {
        if (m_StoreController == null)
        {
            return "";
        }
        // The price comes from the store's metadata for one of the product IDs added in Awake,
        // already formatted in the player's currency.
        return m_StoreController.products.WithID(productId).metadata.localizedPriceString;
    }

    // Кнопки покупки
    public void BuyProduct(string productId)
    {
        if (m_StoreController == null)
        {
            Debug.Log("BuyProduct: store not initialized");
            return;
        }
        m_StoreController.InitiatePurchase(productId);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Returning Complete tells Unity IAP the purchase is finished whether or not any handler
        // was subscribed, so the store does not deliver it again.
        if (OnPurchaseConsumable != null)
        {
            OnPurchaseConsumable(args);
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("OnPurchaseFailed: " + product.definition.id + ", " + failureReason);
    }
}
