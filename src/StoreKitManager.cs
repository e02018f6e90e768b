/*
 * Connects the in-app store to game content. Purchases start through NoodleIAPHandler, and
 * StoreKit callbacks from the iOS native plugin come back here. Transaction events are subscribed
 * only after the store reports a successful init. Each completed transaction is logged to
 * AppLovin, routed by its product identifier to hint, bundle or pack unlocking, and then the
 * purchase blocker is hidden. Unlocks are written to ObscuredPrefs, and the pack list and hint
 * menu are refreshed so the UI reflects them.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class StoreKitManager : MonoBehaviour {
    public PackListManager packListManager;
    public PurchasingBlock blocker;
    public HintPurchaser hintsMenu;

    public static StoreKitManager instance;


    /// <summary>
    /// Runs once before the first scene loads, so the store starts loading before any Awake;
    /// OnApplicationPause retries the load on resume if it has not finished.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void OnBeforeSceneLoadRuntimeMethod() {
        SA.IOSNative.StoreKit.PaymentManager.I.LoadStore();
    }
	
	// Use this for initialization
	void Awake () {
        // The first instance to wake becomes the shared one; later instances keep the existing
        // reference but still subscribe to the init event below.
        if(instance == null) {
            instance = this;
        }

        SA.IOSNative.StoreKit.PaymentManager.OnStoreKitInitComplete += OnStoreKitInitComplete;

        AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
        AppLovin.InitializeSdk();
    }

    private void OnApplicationPause(bool paused) {
        // Acts only on resume (paused is false) and only while the store is still unloaded.
        if(!paused && !storeLoaded()) {
            SA.IOSNative.StoreKit.PaymentManager.I.LoadStore();
        }
    }

    public void restorePurchases() {
       NoodleIAPHandler.instance.restore();
    }

    void OnProductPurchasedExternally(string productID){
    }
    
    public bool storeLoaded() {
        return SA.IOSNative.StoreKit.PaymentManager.I.IsStoreLoaded;
    }

    public bool inAppPurchasesAvailable() {
        return SA.IOSNative.StoreKit.PaymentManager.I.IsInAppPurchasesEnabled;
    }

    public SA.IOSNative.StoreKit.PriceTier getProductTier(string product) {
        return SA.IOSNative.StoreKit.PaymentManager.I.GetProductById(product).PriceTier;
    }

    /// <summary>
    /// Shows the purchase blocker once per transaction; OnTransactionComplete and OnRestoreComplete
    /// hide it again.
    /// </summary>
    public void OnTransactionStarted(string product) {
        if(!blocker.isShowing())
            blocker.show();
    }
    
    public string getProductPrice(string product, bool fixSign = false) {
        return NoodleIAPHandler.instance.getPrice(product);
    }

    //--------------------------------------
    // Event Handlers
    //--------------------------------------

    void OnStoreKitInitComplete (SA.Common.Models.Result result)  {
        // Transaction handlers are attached only after a successful init, so no purchase callbacks
        // reach this class if init fails.
        if (result.IsSucceeded) {
            SA.IOSNative.StoreKit.PaymentManager.OnProductPurchasedExternally += OnProductPurchasedExternally;

            SA.IOSNative.StoreKit.PaymentManager.OnTransactionStarted += OnTransactionStarted;
            SA.IOSNative.StoreKit.PaymentManager.OnTransactionComplete += OnTransactionComplete;

            int loadedProducts = 0;
            foreach(SA.IOSNative.StoreKit.Product p in SA.IOSNative.StoreKit.PaymentManager.I.Products) {
                if(p.IsAvailable)
                    loadedProducts++;
            }

            // Refreshes the hint menu now that product data is available.
            hintsMenu.refreshData();
        } else {
        }
    }

    void OnTransactionComplete(SA.IOSNative.StoreKit.PurchaseResult response)  {
        Debug.Log("OnTransactionComplete: " + response.ProductIdentifier);
        Debug.Log("OnTransactionComplete: state: " + response.State.ToString());
        // Analytics are sent for every completed transaction state, including Deferred and Failed,
        // with the product's localized price and currency code.
        Dictionary<string, string> properties = new Dictionary<string, string>();
        properties.Add("amount", SA.IOSNative.StoreKit.PaymentManager.I.GetProductById(response.ProductIdentifier).LocalizedPrice);
        properties.Add("currency", SA.IOSNative.StoreKit.PaymentManager.I.GetProductById(response.ProductIdentifier).CurrencyCode);
        AppLovin.TrackEvent("iap", properties);
        switch (response.State) {
            case SA.IOSNative.StoreKit.PurchaseState.Purchased:
                // Routing is by substring: identifiers containing "Hints" go to addHints,
                // otherwise those containing "bundle" go to UnlockBundle, and everything else is
                // treated as a pack. Restored purchases take the same path as new ones.
                if(response.ProductIdentifier.Contains("Hints")) {
                    addHints(response.ProductIdentifier);
                } else {
                    if(response.ProductIdentifier.Contains("bundle")) {
                        UnlockBundle(response.ProductIdentifier);
                    } else {
                        UnlockPack(response.ProductIdentifier);
                    }
                }
                break;
            case SA.IOSNative.StoreKit.PurchaseState.Restored:
                if(response.ProductIdentifier.Contains("Hints")) {
                    addHints(response.ProductIdentifier);
                } else {
                    if(response.ProductIdentifier.Contains("bundle")) {
                        UnlockBundle(response.ProductIdentifier);
                    } else {
                        UnlockPack(response.ProductIdentifier);
                    }
                }
                break;
            case SA.IOSNative.StoreKit.PurchaseState.Deferred:
                break;
            case SA.IOSNative.StoreKit.PurchaseState.Failed:
                Debug.Log("Transaction failed with error, code: " + response.Error.Code);
                Debug.Log("Transaction failed with error, description: " + response.Error.Message);
                break;
        }
        // Runs for every state, so the blocker is hidden even after a failure or deferral.
        blocker.hide();
    }
    
    void OnRestoreComplete(SA.IOSNative.StoreKit.RestoreResult res) {
        string message = "";
        if (res.IsSucceeded) {
            message = "Restore Completed";
            IOSNativePopUpManager.showMessage("Success", message);
        } else {
            message = "Couldn't contact the store. Try again later, or try restarting the application.";
            IOSNativePopUpManager.showMessage("Error", message);
        }

        // Unsubscribes itself, so the handler runs at most once per subscription.
        SA.IOSNative.StoreKit.PaymentManager.OnRestoreComplete -= OnRestoreComplete;
        blocker.hide();
    }

    public void buyPack(string product) {
        // Normalizes the identifier before purchase, e.g. "Pack-One" becomes "pack_one".
        product = product.ToLower();
        product = product.Replace("-", "_");
        NoodleIAPHandler.instance.purchase(product);
    }

    public void UnlockPack(string product) {
        // Any pack unlock also sets noAds, and reInitShowAds then reapplies the ad settings. The
        // prefs are saved before the pack list refreshes so it reads the new ownership key.
        ObscuredPrefs.SetBool("noAds", true);
        ObscuredPrefs.SetBool("ownPack_" + product, true);
        ObscuredPrefs.Save();
        packListManager.manager.adManager.reInitShowAds();
        packListManager.refreshData();
    }

    void deferPack(string product) {
        packListManager.deferPackBuy(product);
    }

    public void buyBundle(string product) {
        product = product.ToLower();
        product = product.Replace("-", "_");
        NoodleIAPHandler.instance.purchase(product);
    }

    public void UnlockBundle(string product) {
        // Drops the first seven characters of the identifier before passing it to the pack list;
        // an identifier shorter than seven characters makes Substring throw.
        packListManager.unlockBundle(product.Substring(7));
    }

    void deferBundle(string product) {
        packListManager.deferBundleBuy(product.Substring(7));
    }

    public void buyHints(string product) {
        product = product.ToLower();
        product = product.Replace("-", "_");
        NoodleIAPHandler.instance.purchase(product);
    }

    public void addHints(string product) {
        // Each accepted identifier is matched in two casings. A missing hints key counts as 10, so
        // a first 25-hint purchase stores 35. Unmatched identifiers add nothing but still refresh
        // the menu.
        if(product == "25Hints" || product == "25hints") {
            ObscuredPrefs.SetInt("hints", ObscuredPrefs.GetInt("hints", 10) + 25);
            ObscuredPrefs.Save();
        } else if (product == "100Hints" || product == "100hints") {
            ObscuredPrefs.SetInt("hints", ObscuredPrefs.GetInt("hints", 10) + 100);
            ObscuredPrefs.Save();
        } else if(product == "300Hints" || product == "300hints") {
            ObscuredPrefs.SetInt("hints", ObscuredPrefs.GetInt("hints", 10) + 300);
            ObscuredPrefs.Save();
        }
        hintsMenu.refreshData();
    }

    void deferHints(string product) {
    }

    public void updatePackInfo() {
        packListManager.refreshData();
    }
}
