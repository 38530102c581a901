// Part of the store stand-in (see Store): what the store tells of a product.
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public string localizedPriceString;

        public ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }
    }
}
