// Stand-in for Prime31's billing event hub: static events that GoogleIAB raises with its answers.
// EngineHost.onReset drops the handlers of the old scene.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class GoogleIABManager : MonoBehaviour
    {
        public static event Action billingSupportedEvent;
        /// <summary>
        /// Nothing here raises billingNotSupportedEvent or queryInventoryFailedEvent, so their
        /// handlers never run. The real plugin raises them when the store reports unsupported
        /// billing or a failed inventory query.
        /// </summary>
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        static GoogleIABManager()
        {
            EngineHost.onReset += () =>
            {
                billingSupportedEvent = null;
                billingNotSupportedEvent = null;
                queryInventorySucceededEvent = null;
                queryInventoryFailedEvent = null;
                purchaseSucceededEvent = null;
                purchaseFailedEvent = null;
                consumePurchaseSucceededEvent = null;
                consumePurchaseFailedEvent = null;
            };
        }

        internal static void BillingSupported()
        {
            billingSupportedEvent?.Invoke();
        }

        internal static void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
        {
            queryInventorySucceededEvent?.Invoke(purchases, skus);
        }

        internal static void PurchaseSucceeded(GooglePurchase purchase)
        {
            purchaseSucceededEvent?.Invoke(purchase);
        }

        internal static void PurchaseFailed(string error, int response)
        {
            purchaseFailedEvent?.Invoke(error, response);
        }

        internal static void ConsumePurchaseSucceeded(GooglePurchase purchase)
        {
            consumePurchaseSucceededEvent?.Invoke(purchase);
        }

        internal static void ConsumePurchaseFailed(string error)
        {
            consumePurchaseFailedEvent?.Invoke(error);
        }
    }
}
