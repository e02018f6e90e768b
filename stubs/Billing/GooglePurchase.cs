// Stand-in for Prime31's billing records: an owned purchase and a store listing (SKU and price).
namespace Prime31
{
    public class GooglePurchase
    {
        public GooglePurchase(string productId)
        {
            this.productId = productId;
        }

        public string productId { get; private set; }
    }

    public class GoogleSkuInfo
    {
        public GoogleSkuInfo(string productId, string price)
        {
            this.productId = productId;
            this.price = price;
        }

        public string productId { get; private set; }
        public string price { get; private set; }
    }
}
