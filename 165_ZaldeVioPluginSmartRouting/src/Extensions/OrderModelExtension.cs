/*
 * Copies an order's store area, key, protein list and creation time into a ProteinsData.
 */
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.Extensions
{
    public static class OrderModelExtension
    {
        public static ProteinsData ToProteinsData(this OrderModel order)
        {
            // Only these four values are carried over; all other order state is left out.
            return new ProteinsData
            {
                StoreArea = order.StoreArea,
                OrderKey = order.OrderKey,
                Proteins = order.ProteinList,
                ModelCreationTimeUtc = order.ModelCreationTimeUtc
            };
        }
    }
}
