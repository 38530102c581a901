// Stand-in for the platform store's in-app billing (Unity IAP over Google Play / the App Store): nothing is
// sold here. A purchase fails as unpaid unless a test's own call (PayNextPurchase) paid for that product, and
// only the receipts of such paid purchases validate.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        private static readonly HashSet<string> PaidProducts = new HashSet<string>();
        private static readonly HashSet<string> IssuedReceipts = new HashSet<string>();

        /// <summary>Pays for the next purchase of the product, as a player confirming it would.</summary>
        public static void PayNextPurchase(string productId) { PaidProducts.Add(productId); }

        public static ProductMetadata GetProductMetadata(string productId, decimal price)
        {
            return new ProductMetadata(price.ToString("C", CultureInfo.GetCultureInfo("en-US")));
        }

        /// <summary>Buys the product: the paid answer carries the purchase's receipt, the failed one the reason.</summary>
        public static void Purchase(string productId, Action<string> onPaid, Action<string> onFailed)
        {
            if (!PaidProducts.Remove(productId))
            {
                onFailed("PaymentDeclined");
                return;
            }
            var receipt = Guid.NewGuid().ToString("N");
            IssuedReceipts.Add(receipt);
            onPaid(receipt);
        }

        /// <summary>Whether the receipt is one the store issued for a paid purchase; each validates once.</summary>
        public static bool ValidateReceipt(string receipt) { return IssuedReceipts.Remove(receipt); }
    }
}
