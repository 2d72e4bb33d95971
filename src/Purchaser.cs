/*
 * Wraps Unity IAP for one non-consumable no-ads product. Start initializes the store once, because
 * the controller and extension provider are static and kept across instances, and the store then
 * calls back OnInitialized, ProcessPurchase or the failure methods. MainMenu calls
 * BuyNonConsumable and RestorePurchases. A valid no-ads purchase sets the noAdUser pref and sends
 * PurchaserResult to the object named GS.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;


public class Purchaser : MonoBehaviour, IStoreListener
{

    public static string kProductIDConsumable = "itemName";
    public static string kProductIDNonConsumable = "noad";
    public static string kProductIDSubscription = "itemName2";

    /// <summary>
    /// Set only in OnInitialized; both being non-null means the store is ready.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;


    /// <summary>
    /// Store-specific ids mapped to the noad product for the Apple and Google stores.
    /// </summary>
    private static string kProductNameApple = "noad";
    private static string kProductNameGooglePlay = "play_noad";

    GameObject gs;







    void Start()
    {
        gs = GameObject.Find("GS");
        // Static, so a Purchaser in a later scene reuses the store that is already initialized.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }



    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Only the non-consumable is registered with the builder.
        builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable, new IDs
        {
            {kProductNameApple, AppleAppStore.Name},
            {kProductNameGooglePlay, GooglePlay.Name},
        });

        // Asynchronous; until OnInitialized runs, buys and restores only log a failure.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyConsumable()
    {

        BuyProductID(kProductIDConsumable);
    }


    public void BuyNonConsumable()
    {

        BuyProductID(kProductIDNonConsumable);
    }


    public void BuySubscription()
    {

        BuyProductID(kProductIDSubscription);
    }


    void BuyProductID(string productId)
    {

        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            // Buys only if the controller knows the id and the store marks it available; otherwise
            // it just logs.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    public void RestorePurchases()
    {

        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restore runs only on iOS and macOS, through the Apple extension; restored transactions
        // come back through ProcessPurchase.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");


            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }



    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Only logs, so IsInitialized stays false and later buys log a failure.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }



    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {


        var validPurchase = true;


        // Checks the receipt against the stores' key data and this app's bundle identifier;
        // Validate throws IAPSecurityException on a bad receipt.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
        try
        {

            var result = validator.Validate(args.purchasedProduct.receipt);
            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
        }



        // Content unlocks only for a valid receipt whose product id matches "noad" exactly.
        if (validPurchase && string.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            ObscuredPrefs.SetInt("noAdUser", 1);
            ObscuredPrefs.Save();
            // gs, found by name in Start, receives PurchaserResult.
            gs.SendMessage("PurchaserResult");

        }


        // Complete in every case, so the store does not deliver this purchase again, even when the
        // receipt failed.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {

        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
