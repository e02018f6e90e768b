/*
 * Handles Google Play in-app billing through the GoogleIAB plugin. Start subscribes to the
 * plugin's events and initialises billing. Once billing is supported, the inventory for every SKU
 * in sku_list is queried. Owned hint packs are consumed, and other products are unlocked through
 * StoreKitManager. Store prices are cached for getPrice. New purchases follow the same path
 * through onPurchaseSuccess, and hints are credited only after their consume succeeds.
 */
using UnityEngine;
using System.Collections.Generic;
using KHD;
using Prime31;

public class NoodleIAPHandler : MonoBehaviour {

	private bool initialized = false;

	public static NoodleIAPHandler instance;

	private Dictionary<string, string> priceList;

	/// <summary>
	/// The store SKUs queried for ownership and prices. "bundle_junior" is sold under the store id
	/// "bundle_junior1", and purchase, handlePurchase and getPrice translate between the two names.
	/// </summary>
	private string[] sku_list = new string[] { 
		"bacon", 
		"caramel", 
		"chocolate", 
		"citron", 
		"eucalyptus", 
		"grapefruit", 
		"bundle_junior1", 
		"lemon", 
		"lime", 
		"mango", 
		"mocha", 
		"oddballs_i", 
		"jess", 
		"peppermint", 
		"plum", 
		"rasin", 
		"rum", 
		"sassafras", 
		"bundle_senior", 
		"shade", 
		"bundle_sophomore", 
		"bundle_starter", 
		"tamarind", 
		"tangerine", 
		"watermelon", 
		"25hints", 
		"100hints", 
		"300hints",
		"umami",
		"sesame",
		"eucalyptus",
		"orange",
		"pistachio",
		"pecan",
		"parmesan",
		"walnut",
		"cucumber",
		"acai",
		"maple",
		"salt",
		"asparagus",
		"bundle_college",
		"carob"
	};

	// Use this for initialization
	void Start () {
		instance = this;

		priceList = new Dictionary<string, string> ();
	
		// Listen for all events relating to getting payments
		GoogleIABManager.billingSupportedEvent += onBillingSupported;
		GoogleIABManager.billingNotSupportedEvent += onBillingNotSupported;
		string base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		GoogleIAB.init (base64EncodedPublicKey);

		GoogleIABManager.queryInventorySucceededEvent += onQuery;
		GoogleIABManager.queryInventoryFailedEvent += failQuery;
		GoogleIABManager.purchaseSucceededEvent += onPurchaseSuccess;
		GoogleIABManager.purchaseFailedEvent += onPurchaseFail;
		GoogleIABManager.consumePurchaseSucceededEvent += onConsumeSuccess;
		GoogleIABManager.consumePurchaseFailedEvent += onConsumeFail;
	}

	/**
	 * Restores previously bought purchases
	 * @return nothing -- restores on main thread
	 */
	public void restore() {
		// The results arrive later through onQuery or failQuery, not as a return value.
		GoogleIAB.queryInventory( sku_list );
	}

	/**
	 * Purchases a product.
	 * @param product -- the SKU, or product, to be purchased
	 * @return nothing
	 */
	public void purchase(string product) {
		Debug.Log ("ONENTER purchase: " + product);
		if (product == "bundle_junior") {
			product = "bundle_junior1";
		}
		GoogleIAB.purchaseProduct (product);
		Debug.Log ("ONEXIT purchase: " + product);
	}

	// These methods will be called by Prime31 GoogleIAB plugin depending on the result of different interface calls
	void onBillingSupported() 
	{
		initialized = true;
		// Let's get the info about the purchases the user has made.
		GoogleIAB.queryInventory( sku_list );
	}
	
	void onBillingNotSupported( string error )
	{
		Debug.Log( "onBillingNotSupported: " + error );
	}

	void onQuery(List<GooglePurchase> ps, List<GoogleSkuInfo> skus) {
		Debug.Log ("Query success");
		foreach(GooglePurchase item in ps) {
			// Any id containing "hints" is treated as a consumable. It is consumed here and the
			// hints are granted in onConsumeSuccess, so a pack that is owned but not yet consumed
			// is credited on the next query.
			if( item.productId.Contains("hints")) {
				GoogleIAB.consumeProduct(item.productId);
			} else {
				handlePurchase (item.productId);
			}
		}

		//Updates product prices
		foreach (GoogleSkuInfo item in skus) {
			// A price is stored only the first time a SKU is seen; later queries never overwrite a
			// cached price.
			if(!priceList.ContainsKey( item.productId )) {
			        priceList.Add( item.productId, item.price );
			}
		}

		StoreKitManager.instance.updatePackInfo();
	}

	void failQuery(string a) {
		Debug.Log ("Fail: " + a);
	}

	void onPurchaseSuccess(GooglePurchase p) {
		Debug.Log ("purchase success");

		var parameters = new Dictionary<string, string>()
		{
			{ "product ID", p.productId},
		};
		FlurryAnalytics.Instance.LogEventWithParameters("Purchased IAP", parameters);

		// Same split as in onQuery: hint packs wait for their consume, and everything else unlocks
		// immediately.
		if (p.productId.Contains ("hints")) {
			GoogleIAB.consumeProduct (p.productId);
		} else {
			handlePurchase (p.productId);
		}
	}

	void onPurchaseFail(string s, int i) {
		Debug.Log ("Purchase failed");
		Debug.Log ("s: " + s);
		Debug.Log ("i: " + i);
	}

	void onConsumeSuccess(GooglePurchase p) {
		Debug.Log ("onConsumeSuccess");
		StoreKitManager.instance.addHints (p.productId);
	}

	void onConsumeFail(string s) {
		Debug.Log ("onConsumeFail: " + s);
	}

	void handlePurchase(string product) {
		// Example: "bundle_junior1" contains "bundle", is renamed to "bundle_junior" and unlocked
		// as a bundle, while "mango" goes to UnlockPack.
		if (product.Contains ("bundle")) {
			if (product == "bundle_junior1") {
				product = "bundle_junior";
			}
			StoreKitManager.instance.UnlockBundle (product);
		} else {
			StoreKitManager.instance.UnlockPack (product);
		}
	}

	public string getPrice(string sku) {
		if (sku.ToLower () == "bundle_junior") {
			sku = "bundle_junior1";
		}
		string ret = string.Empty;

		// TryGetValue leaves ret null when the key is missing, so an unknown SKU, or one requested
		// before any query has succeeded, yields "$".
		priceList.TryGetValue (sku.ToLower (), out ret);

		if (ret == null) {
			ret = "$";
		}

		return ret;
	}

	void Update() {
	}

	public bool isInitialized() {
		return initialized;
	}
}
