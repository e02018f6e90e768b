// Stand-in for Prime31's Google Play billing API. It never takes payment: every answer comes on a
// later frame through GoogleIABManager's events, and a purchase is refused unless a test marked
// the SKU bought in testPurchased. A marked SKU is owned: it buys, shows in the inventory, and
// consuming it removes the mark.
using System.Collections.Generic;

namespace Prime31
{
    public static class GoogleIAB
    {
        // Test hooks: SKUs the player owns, and store prices by SKU (none unless a test sets them).
        public static readonly HashSet<string> testPurchased = new HashSet<string>();
        public static readonly Dictionary<string, string> testPrices = new Dictionary<string, string>();

        public static void init(string publicKey)
        {
            Later.Run(GoogleIABManager.BillingSupported);
        }

        public static void queryInventory(string[] skus)
        {
            Later.Run(() =>
            {
                List<GooglePurchase> owned = new List<GooglePurchase>();
                List<GoogleSkuInfo> prices = new List<GoogleSkuInfo>();
                foreach (string sku in new HashSet<string>(skus))
                {
                    if (testPurchased.Contains(sku))
                    {
                        owned.Add(new GooglePurchase(sku));
                    }
                    if (testPrices.ContainsKey(sku))
                    {
                        prices.Add(new GoogleSkuInfo(sku, testPrices[sku]));
                    }
                }
                GoogleIABManager.QueryInventorySucceeded(owned, prices);
            });
        }

        public static void purchaseProduct(string sku)
        {
            Later.Run(() =>
            {
                if (testPurchased.Contains(sku))
                {
                    GoogleIABManager.PurchaseSucceeded(new GooglePurchase(sku));
                }
                else
                {
                    GoogleIABManager.PurchaseFailed("Purchase of " + sku + " refused: no payment taken", 6);
                }
            });
        }

        public static void consumeProduct(string sku)
        {
            Later.Run(() =>
            {
                if (testPurchased.Remove(sku))
                {
                    GoogleIABManager.ConsumePurchaseSucceeded(new GooglePurchase(sku));
                }
                else
                {
                    GoogleIABManager.ConsumePurchaseFailed("Item not owned: " + sku);
                }
            });
        }
    }
}
