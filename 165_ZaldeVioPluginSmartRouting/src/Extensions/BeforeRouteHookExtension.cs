/*
 * Extension helpers for before-route hook requests and responses. They classify a request by its
 * destination type or by the order's pod type. They also read, from the hook parameters, the
 * comma-separated list of items already routed to a given sub-order and destination. Both public
 * GetAlreadyRoutedItems overloads pass that raw string to the private parser; the request overload
 * takes the sub-order id and destination from the request itself, while the response overload
 * needs the caller to supply them.
 */
namespace ZaldeVio.Plugin.SmartRouting.Extensions
{
    using System.Collections.Generic;
    using System.Linq;
    using ZaldeVio.Contracts.TalvoNo.BeforeRoute;

    public static class BeforeRouteHookExtension
    {
        public static List<string> GetAlreadyRoutedItems(this BeforeRouteHookRequest self)
        {
            return GetAlreadyRoutedItems(ParametersExtension.GetAlreadyRoutedItemsTo(self.Parameters, self.Order.SubOrderId, self.Destination));
        }

        public static List<string> GetAlreadyRoutedItems(this BeforeRouteHookResponse self, int subOrderId, string destination)
        {
            return GetAlreadyRoutedItems(ParametersExtension.GetAlreadyRoutedItemsTo(self.Parameters, subOrderId, destination));
        }

        public static bool IsExpoRequest(this BeforeRouteHookRequest self)
        {
            return self.DestinationType == ZaldeVio.Contracts.TalvoNo.DestinationType.Expo;
        }

        public static bool IsStoreRequest(this BeforeRouteHookRequest self)
        {
            return self.DestinationType == ZaldeVio.Contracts.TalvoNo.DestinationType.Store;
        }

        public static bool IsProductionRequest(this BeforeRouteHookRequest self)
        {
            return self.DestinationType == ZaldeVio.Contracts.TalvoNo.DestinationType.Production;
        }

        public static bool IsPodTypeDt(this BeforeRouteHookRequest self)
        {
            return self.Order.PodType == ZaldeVio.Contracts.PosContracts.OrdersDb.Objects.PodType.DriveThru;
        }

        /// <summary>
        /// Splits on commas, drops empty entries and removes duplicates with the default
        /// case-sensitive comparer, so "a,,b,a" gives two items, a and b, and an empty string gives
        /// an empty list.
        /// </summary>
        private static List<string> GetAlreadyRoutedItems(string paramAlreadyRoutedItemsTo)
        {
            return paramAlreadyRoutedItemsTo.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries).Distinct().ToList();
        }
    }
}
