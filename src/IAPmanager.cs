/*
 * Registers six products with Unity IAP, keeps the store controller once the store has answered,
 * and turns each shop button into a purchase request by product id. ProcessPurchase credits the
 * item to gameController's saved dictionaries, saves the profile, refreshes the UI and reports the
 * purchase complete. Until OnInitialized runs, storeController stays null, so buy and restore
 * calls only log or return.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases: the gem shop's products.
/// </summary>
public class IAPmanager : MonoBehaviour, IStoreListener
{
    public static IAPmanager Instance;

    /// <summary>
    /// Null until OnInitialized; BuyProduct and RestorePurchases test it before touching the store.
    /// </summary>
    private IStoreController storeController;
    private IExtensionProvider storeExtensionProvider;

    /// <summary>
    /// ProcessPurchase uses these as switch case labels, which is why they are const; the ids must
    /// match those set up in the stores.
    /// </summary>
    public const string productNoAd = "noads";
    public const string productStarterPack = "starterpack";
    public const string product75Gems = "gems75";
    public const string product150Gems = "gems150";
    public const string product800Gems = "gems800";
    public const string product3500Gems = "gems3500";

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Registers the products; once the store answers, their titles and prices fill
    /// gameController.savLocalizedPrice for the gem shop.
    /// </summary>
    public void InitializeIAPmanager()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Non-consumables stay owned and can be restored; consumables are bought again each time.
        builder.AddProduct(productNoAd, ProductType.NonConsumable);
        builder.AddProduct(productStarterPack, ProductType.NonConsumable);
        builder.AddProduct(product75Gems, ProductType.Consumable);
        builder.AddProduct(product150Gems, ProductType.Consumable);
        builder.AddProduct(product800Gems, ProductType.Consumable);
        builder.AddProduct(product3500Gems, ProductType.Consumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        storeExtensionProvider = extensions;
        foreach (Product product in controller.products.all)
        {
            // Keyed by the store's localized title, not the product id, so the gem shop must look
            // prices up by title.
            gameController.savLocalizedPrice[product.metadata.localizedTitle] = product.metadata.localizedPriceString;
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAP initialization failed: " + error);
    }

    /// <summary>
    /// Only the App Store restores on request; Google Play restores by itself at initialization.
    /// </summary>
    public void RestorePurchases()
    {
        if (storeController == null)
        {
            return;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // The result is only logged; restored non-consumables arrive through ProcessPurchase
            // like a new purchase.
            storeExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(result => Debug.Log("Restore purchases: " + result));
        }
    }

    public void BuyNoAd() { BuyProduct(productNoAd); }

    public void BuyStarterPack() { BuyProduct(productStarterPack); }

    public void Buy75Gems() { BuyProduct(product75Gems); }

    public void Buy150Gems() { BuyProduct(product150Gems); }

    public void Buy800Gems() { BuyProduct(product800Gems); }

    public void Buy3500Gems() { BuyProduct(product3500Gems); }

    void BuyProduct(string productId)
    {
        if (storeController == null)
        {
            Debug.Log("IAP not initialized");
            return;
        }
        // Returns null for an id the builder never registered.
        Product product = storeController.products.WithID(productId);
        if (product == null)
        {
            Debug.Log("IAP product not found: " + productId);
            return;
        }
        storeController.InitiatePurchase(product);
    }

    /// <summary>
    /// Grants the item bought, then saves so that the checksum covers it. The starter pack gives
    /// 150 gems and 5 power cells once.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        switch (args.purchasedProduct.definition.id)
        {
            case productNoAd:
                gameController.savPurchaseDict["noAd"] = 1;
                break;
            case productStarterPack:
                // A second delivery of the starter pack, such as a restore, finds the flag at 1
                // and grants nothing; the first takes it from 0 to 1 and adds 150 gems and 5
                // batteries.
                if (gameController.savPurchaseDict["starterPack"] == 0)
                {
                    gameController.savPurchaseDict["starterPack"] = 1;
                    gameController.savPurchaseDict["gems"] += 150;
                    gameController.savPlayerInventory["battery"] += 5;
                }
                break;
            case product75Gems:
                gameController.savPurchaseDict["gems"] += 75;
                break;
            case product150Gems:
                gameController.savPurchaseDict["gems"] += 150;
                break;
            case product800Gems:
                gameController.savPurchaseDict["gems"] += 800;
                break;
            case product3500Gems:
                gameController.savPurchaseDict["gems"] += 3500;
                break;
        }
        // The save comes before Complete, so the granted values are written to the profile before
        // the store is told the purchase is finished.
        saveLoadManager.savePlayer();
        gameController.refreshUiScript.refreshAllUi();
        // Complete tells Unity IAP the purchase has been handled and is not to be delivered again;
        // an unmatched id still reaches this line and is completed with nothing granted.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("Purchase of " + product.definition.id + " failed: " + failureReason);
    }
}
