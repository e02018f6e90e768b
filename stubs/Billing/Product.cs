// Stand-in for an IOS Native StoreKit product: its id, price tier and the tier's US price,
// available once the store has loaded.
using System.Globalization;

namespace SA.IOSNative.StoreKit
{
    public class Product
    {
        public Product(string id, PriceTier tier)
        {
            Id = id;
            PriceTier = tier;
        }

        public string Id { get; private set; }
        public PriceTier PriceTier { get; private set; }
        public bool IsAvailable { get; internal set; }

        public string CurrencyCode
        {
            get { return "USD"; }
        }

        // Tier n (one-based) costs n dollars less one cent: Tier1 is $0.99.
        public string LocalizedPrice
        {
            get { return "$" + (PriceTier + 0.99m).ToString(CultureInfo.InvariantCulture); }
        }
    }
}
