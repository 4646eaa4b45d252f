/*
 * Sells in-app products through Unity IAP. Start registers seven product IDs and starts
 * initialization, and OnInitialized hands back the store controller that every Buy method needs;
 * until then a purchase only prints a message. ProcessPurchase grants what was bought by writing
 * PlayerPrefs: a hint count under "Hint", the bare presence of "RemoveAds", or a level key.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener {
    const   string              productRemoveAds = "removeads";
    const   string              product12Hint = "hint12";
    const   string              product30Hint = "hint30";
    const   string              product50Hint = "hint50";
    const   string              product200Hint = "hint200";
    const   string              productLV2 = "level2";
    const   string              productLV3 = "level3";
    IStoreController            storeController;
    void Start () {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Remove ads and the two level products are NonConsumable, so the store treats them as
        // owned once; the hint packs are Consumable and can be bought again.
        builder.AddProduct(productRemoveAds, ProductType.NonConsumable);
        builder.AddProduct(product12Hint, ProductType.Consumable);
        builder.AddProduct(product30Hint, ProductType.Consumable);
        builder.AddProduct(product50Hint, ProductType.Consumable);
        builder.AddProduct(product200Hint, ProductType.Consumable);
        builder.AddProduct(productLV2, ProductType.NonConsumable);
        builder.AddProduct(productLV3, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }
    public void BuyRemoveAds () {
        BuyProduct(productRemoveAds);
    }
    public void Buy12Hint () {
        BuyProduct(product12Hint);
    }
    public void Buy30Hint () {
        BuyProduct(product30Hint);
    }
    public void Buy50Hint () {
        BuyProduct(product50Hint);
    }
    public void Buy200Hint () {
        BuyProduct(product200Hint);
    }
    public void BuyLV2 () {
        BuyProduct(productLV2);
    }
    public void BuyLV3 () {
        BuyProduct(productLV3);
    }
    void BuyProduct (string productId) {
        if (storeController != null) {
            storeController.InitiatePurchase(productId);
        }
        else {
            print("Purchaser is not initialized");
        }
    }
    public static void AddHint (int number) {
        // GetInt gives 0 for a missing key, so a first pack of 12 leaves 12. The hint label is
        // refreshed only when a GameController exists.
        PlayerPrefs.SetInt("Hint", PlayerPrefs.GetInt("Hint") + number);
        if (GameController.main) {
            GameController.main.UpdateHint();
        }
    }
    void OpenLevel (string key) {
        // Writes "0" only when the key is absent, so an existing value is kept and a repeated
        // purchase changes nothing.
        if (!PlayerPrefs.HasKey(key)) {
            PlayerPrefs.SetString(key, "0");
        }
    }
    public void OnInitialized (IStoreController controller, IExtensionProvider extensions) {
        storeController = controller;
    }
    public void OnInitializeFailed (InitializationFailureReason error) {
        print("Purchaser failed to initialize: " + error);
    }
    public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args) {
        switch (args.purchasedProduct.definition.id) {
            case productRemoveAds: {
                // An empty value is enough, because Ads checks only that the key exists.
                PlayerPrefs.SetString("RemoveAds", string.Empty);
                break;
            }
            case product12Hint: {
                AddHint(12);
                break;
            }
            case product30Hint: {
                AddHint(30);
                break;
            }
            case product50Hint: {
                AddHint(50);
                break;
            }
            case product200Hint: {
                AddHint(200);
                break;
            }
            case productLV2: {
                OpenLevel("lvdmk2");
                break;
            }
            case productLV3: {
                OpenLevel("lvdmk3");
                break;
            }
        }
        // Complete is returned for every product, an unmatched ID included, so the store treats
        // the transaction as finished.
        return PurchaseProcessingResult.Complete;
    }
    public void OnPurchaseFailed (Product product, PurchaseFailureReason reason) {
        print("Purchase of " + product.definition.id + " failed: " + reason);
    }
}
