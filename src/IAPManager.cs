using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Unity IAP store listener. Every grant writes PlayerPrefs and then reloads the current scene, so
/// screens that read PlayerPrefs in OnEnable show the new values.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    // General product identifiers for the consumable and non-consumable products.
    // Use these handles in the code to reference which product to purchase. Also use these values 
    // when defining the Product Identifiers on the store.
    public static string Product_5000_Coins = "coins5000";
    public static string Product_25000_Coins = "coins25000";
    public static string Product_75000_Coins = "coins75000";
    public static string Product_Must_Have = "musthave";
    public static string Product_No_Ads = "noads";

    /// <summary>
    /// Static, so this stays set across the scene reloads every grant triggers. A reloaded
    /// IAPManager finds it non-null in Start and skips initializing again.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// instance is assigned before the initialization check, so each new IAPManager becomes the
    /// instance even when setup is skipped.
    /// </summary>
    void Start()
    {
        instance = this;
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {

            // Begin to configure our connection to Purchasing
            InitializePurchasing();

        }
    }

    /// <summary>
    /// Null until the first IAPManager has run Start, and afterwards the most recently started one.
    /// </summary>
    public static IAPManager instance
    {
        get; set;
    }


    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier.
        builder.AddProduct(Product_5000_Coins, ProductType.Consumable);
        builder.AddProduct(Product_25000_Coins, ProductType.Consumable);
        builder.AddProduct(Product_75000_Coins, ProductType.Consumable);
        // Non-consumables are owned once, and restoring can deliver them again through
        // ProcessPurchase.
        builder.AddProduct(Product_Must_Have, ProductType.NonConsumable);
        builder.AddProduct(Product_No_Ads, ProductType.NonConsumable);
        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void Buy5000Coins()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(Product_5000_Coins);
    }

    public void Buy25000Coins()
    {
        BuyProductID(Product_25000_Coins);// 25000_coins
    }


    public void Buy75000Coins()
    {

        BuyProductID(Product_75000_Coins);
    }

    public void BuyMustHave()
    {

        BuyProductID(Product_Must_Have); //musthave
    }

    public void BuyNoAds()
    {

        BuyProductID(Product_No_Ads);
    }


    /// <summary>
    /// Every Buy method goes through here. When the store is not ready or the product is
    /// unavailable it only logs, so no purchase callback follows.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);


            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// The static references stay null after a failure. Every purchase and restore then logs "Not
    /// initialized" until a later Start finds the controller still null and initializes again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason.

        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    static System.Action<bool> ax;

    /// <summary>
    /// Each grant writes PlayerPrefs before this returns. Complete is returned for every product,
    /// recognized or not, which tells Unity IAP this purchase needs no further delivery.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, Product_5000_Coins, StringComparison.Ordinal))
        {

            Give5000Coins();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, Product_25000_Coins, StringComparison.Ordinal))
        {
            Give25000Coins();
        }

        else if (String.Equals(args.purchasedProduct.definition.id, Product_75000_Coins, StringComparison.Ordinal))
        {
            Give75000Coins();
        }

        else if (String.Equals(args.purchasedProduct.definition.id, Product_No_Ads, StringComparison.Ordinal))
        {
            GiveNoads();
        }

        else if (String.Equals(args.purchasedProduct.definition.id, Product_Must_Have, StringComparison.Ordinal))
        {
            GiveMustHave();
        }
        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Sets the flag goButton checks before showing an ad.
    /// </summary>
    void GiveNoads()
    {



        PlayerPrefs.SetInt("NoAds", 1);


        Application.LoadLevel(Application.loadedLevel);
    }


    void Give5000Coins()
    {



        // Adds to the stored balance with no upper bound; the total is a 32-bit int. Example: 1200
        // coins becomes 6200.
        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + 5000);


        Application.LoadLevel(Application.loadedLevel);
    }

    void Give25000Coins()
    {



        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + 25000);


        Application.LoadLevel(Application.loadedLevel);
    }

    void Give75000Coins()
    {



        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + 75000);


        Application.LoadLevel(Application.loadedLevel);
    }


    void GiveMustHave()
    {

        // This bundle grants 300000 coins and also the no-ads flag, so buying it after "noads"
        // only adds coins.
        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + 300000);

        PlayerPrefs.SetInt("NoAds", 1);


        Application.LoadLevel(Application.loadedLevel);
    }




    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
