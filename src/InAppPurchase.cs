using System;
using UnityEngine;
using System.IO;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.Advertisements;

/// <summary>
/// Singleton to control in-app purchase process.
/// </summary>
public class InAppPurchase : MonoBehaviour, IStoreListener
{
	public InAppPurchase()
	{
	}
    /// <summary>
    /// Both store references are static and are set only in OnInitialized. IsInitialized needs both
    /// to be non-null, so until then every purchase, restore and ownership check stops early.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    private static string kProductId101 = "imangrymobs_noadsid";

    /// <summary>
    /// This holds the first instance that ran Awake. getSingleton returns null until some Awake has
    /// run.
    /// </summary>
    private static InAppPurchase inAppPurchase;

    private static string kProductNameApple101 = "imangrymobs_noadsid";

    private static string kProductNameGooglePlay101 = "imangrymobs_noadsid";

    private bool debug;

    public static InAppPurchase getSingleton()
    {
        return inAppPurchase;
    }

    private void Awake()
    {
        // The first instance claims the singleton and survives scene loads, so store callbacks
        // keep a live listener.
        if (inAppPurchase == null)
        {
            inAppPurchase = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // This removes only this component from a later duplicate. Its GameObject stays in the
            // scene.
            Destroy(this);
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Starts purchase initialization process.
    /// 
    /// Must always be called at the start of the game.
    /// </summary>
    public void InitializePurchasing()
    {
        // The debug flag gates every informational log. Errors are logged whatever its value.
        if (debug)
        {
            Debug.Log("InAppPurchase.Initialize");
        }
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            if (debug)
            {
                Debug.Log("InAppPurchase already Initialize");
            }
            // ... we are done here.
            return;
        }


        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // The app's Google Play licence public key.
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        // The same string serves as the general ID and as both store IDs. As a NonConsumable, the
        // store keeps the receipt that isAlreadyBuyNoAds reads.
        builder.AddProduct(kProductId101, ProductType.NonConsumable, new IDs
                {
                    {
                        kProductNameApple101,
                        AppleAppStore.Name
                    },
                    {
                        kProductNameGooglePlay101,
                        GooglePlay.Name
                    },
                });


        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class's instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Check if this activity is initialized.
    /// </summary>
    /// <returns>Initialize status.</returns>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Buys non ads product.
    /// </summary>
    public void buyNoAds()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductId(kProductId101);
    }

    /// <summary>
    /// Redeem state product.
    /// </summary>
    public void redeemItems()
    {
            // A restore only runs after initialization, and only on Apple platforms.
            RestorePurchases();
    }

    /// <summary>
    /// Is non ads product already bought?.
    /// </summary>
    /// <returns><c>true</c>, if already buy non ads, <c>false</c> otherwise.</returns>
    public bool isAlreadyBuyNoAds()
    {
        // Before OnInitialized has run, this returns false even for a buyer. A check made at
        // startup can report "not bought" until the store is ready.
        if (!IsInitialized())
        {
            return false;
        }
        Product product = m_StoreController.products.WithID(kProductId101);
        // WithID gives null for an unknown ID. Ownership is decided only by the presence of a
        // receipt.
        if (product != null && product.hasReceipt)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// clear non ads transaction information  .
    /// </summary>
    public void clearNoAds()
    {
        // This recursively deletes the Unity/UnityPurchasing folder under persistentDataPath.
        // Directory.Delete throws DirectoryNotFoundException when the folder is absent. The
        // in-memory store controller is not touched here.
        Directory.Delete(Path.Combine(Path.Combine(Application.persistentDataPath, "Unity"), "UnityPurchasing"), true);
    }
  

    /// <summary>
    /// Buy a product with the specified product id.
    /// </summary>
    /// <param name="productId">Product identifier.</param>
    private void BuyProductId(string productId)
    {
        // If Purchasing has been initialized ...
        try
        {
            // Any exception from the lookup or from InitiatePurchase is logged and swallowed, so
            // the caller never sees a failure.
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    if (debug)
                    {
                        Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through
                    }
                    // This returns at once. The outcome arrives later through ProcessPurchase or
                    // OnPurchaseFailed.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    Debug.LogError("BuyProductId: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initialization.
                Debug.LogError("BuyProductId FAIL. Not initialized.");
            }
        }
        // Complete the unexpected exception handling ...
        catch (Exception e)
        {
            // ... by reporting any unexpected exception for later diagnosis.
            Debug.LogError("BuyProductId: FAIL. Exception during purchase. " + e);
        }
    }

    /// <summary>
    /// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    /// Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    /// </summary>
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.LogError("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            if (debug)
            {
                Debug.Log("RestorePurchases started ...");
            }
            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                if (debug)
                {
                    // The result only reports whether the restore request finished. Restored items
                    // arrive one by one through ProcessPurchase.
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                }
            });
        }
        // Otherwise ...
        else
        {
            // ... We are not running on an Apple device. No work is necessary to restore purchases.
        }
    }


    /// <summary>
    /// Unity will call this method on initialization success.
    /// </summary>
    /// <param name="controller">Controller.</param>
    /// <param name="extensions">Extensions.</param>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // After this runs, InitializePurchasing returns early on every later call.
        if (debug)
        {
            Debug.Log("OnInitialized: PASS");
        }
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// Unity will call this method on initialization failed.
    /// </summary>
    /// <param name="error">Error.</param>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // The store references stay null on failure, so InitializePurchasing can be called again
        // to retry.
        Debug.LogError("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Unity will call this method when purchase process is success.
    /// </summary>
    /// <param name="args">Arguments.</param>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A non-consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, kProductId101, StringComparison.Ordinal))
        {
            // The ID is matched by exact ordinal comparison. Nothing is saved here; the no-ads
            // state is read back from the receipt.
            if (debug)
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                // The receipt and transaction ID reach the log only when debug is on.
                Debug.Log("receipt:" + args.purchasedProduct.receipt);
                Debug.Log("transactionId:" + args.purchasedProduct.transactionID);
            }

        }
        // Or ... an unknown product has been purchased by this user. Fill in additional products here....
        else
        {
            // Unrecognized products still fall through to Complete, so the store does not deliver
            // them again.
            Debug.LogError(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, 
        // and when that save is delayed.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Unity will call this method on purchase is failed.
    /// </summary>
    /// <param name="product">Product.</param>
    /// <param name="failureReason">Failure reason.</param>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.LogError(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
}
