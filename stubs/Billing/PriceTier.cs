// Stand-in for the App Store price tier of IOS Native's StoreKit. Zero-based like the store's
// (Tier1 is 0), and a struct rather than an enum so that both `(int)tier + 1` and `int x = tier + 1`
// compile: it converts implicitly to int.
namespace SA.IOSNative.StoreKit
{
    public struct PriceTier
    {
        public static readonly PriceTier Tier2 = new PriceTier(1), Tier3 = new PriceTier(2), Tier4 = new PriceTier(3);

        readonly int value;

        PriceTier(int value)
        {
            this.value = value;
        }

        public static implicit operator int(PriceTier tier)
        {
            return tier.value;
        }
    }
}
