// Stand-in for the in-app purchase and licence service: there is no store here, so nothing is
// ever purchased. Only a test's own call to SetPurchased may record a purchase.
using System;
using System.Collections.Generic;

namespace quarefen.office.iap
{
    /// <summary>
    /// The purchases of the current user. Always unpaid unless a test records a purchase.
    /// </summary>
    public static class InAppPurchases
    {
        private static readonly object _sync = new object();
        private static readonly HashSet<string> _purchased = new HashSet<string>(StringComparer.Ordinal);

        /// <summary>
        /// The product id of the premium subscription that unlocks every premium feature.
        /// </summary>
        public const string PremiumProductId = "premium";

        /// <summary>
        /// Raised after SetPurchased has changed a purchase.
        /// </summary>
        public static event EventHandler PurchasesChanged;

        /// <summary>
        /// True only when the product was recorded as purchased by SetPurchased.
        /// </summary>
        public static bool IsPurchased(string productId)
        {
            lock (_sync)
            {
                return productId != null && _purchased.Contains(productId);
            }
        }

        /// <summary>
        /// True when the premium subscription is purchased.
        /// </summary>
        public static bool HasPremium => IsPurchased(PremiumProductId);

        /// <summary>
        /// Records or removes a purchase. Only tests call this; the application never does, so a
        /// running application stays unpaid.
        /// </summary>
        public static void SetPurchased(string productId, bool purchased)
        {
            if (productId == null)
            {
                throw new ArgumentNullException(nameof(productId));
            }

            bool changed;
            lock (_sync)
            {
                changed = purchased ? _purchased.Add(productId) : _purchased.Remove(productId);
            }

            if (changed)
            {
                PurchasesChanged?.Invoke(null, EventArgs.Empty);
            }
        }
    }
}
