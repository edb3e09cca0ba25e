/*
 * Returns the part of an order key before its first colon.
 */
using System.Linq;

namespace ZaldeVio.Plugin.GalleDor
{
    public static class OrderHelper {
        public static string GetOrderPosFromOrderKey(string orderKey) {
            // A key without a colon comes back whole, and a null key throws.
            return orderKey.Split(':').FirstOrDefault();
        }
    }
}
