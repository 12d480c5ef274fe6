// Stand-in for the store's billing (Google Play Billing through Unity IAP): the store is ready at
// once, every purchase answers unpaid, and only a test's own PayNext call makes the next purchase
// of that product pay. Prices come back only for products a test gave one with SetPrice.
using System;
using System.Collections.Generic;

namespace Services
{
    public static class Store
    {
        private static Dictionary<string, string> prices;
        private static List<string> paying;

        /// <summary>
        /// Gives a product its localized price text.
        /// </summary>
        public static void SetPrice(string productId, string price)
        {
            if (prices == null)
            {
                prices = new Dictionary<string, string>();
            }
            prices[productId] = price;
        }

        /// <summary>
        /// The next purchase of this product pays; only tests call this.
        /// </summary>
        public static void PayNext(string productId)
        {
            if (paying == null)
            {
                paying = new List<string>();
            }
            paying.Add(productId);
        }

        public static void Initialize(Action onReady)
        {
            Stubs.Host.Print("Store: ready");
            onReady();
        }

        /// <summary>
        /// The price given with SetPrice, or "" for a product that has none.
        /// </summary>
        public static string GetPrice(string productId)
        {
            string price;
            if (prices != null && prices.TryGetValue(productId, out price))
            {
                return price;
            }
            return "";
        }

        /// <summary>
        /// Answers at once with the product and whether it was paid.
        /// </summary>
        public static void Purchase(string productId, Action<string, bool> onResult)
        {
            bool paid = paying != null && paying.Remove(productId);
            Stubs.Host.Print("Store: purchase " + productId + (paid ? " paid" : " unpaid"));
            onResult(productId, paid);
        }
    }
}
