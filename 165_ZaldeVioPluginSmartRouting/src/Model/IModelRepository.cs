/*
 * Keeps order models in a dictionary keyed by order key. It offers lookup, get-or-create with a
 * store area, asynchronous storing and removal, rebuilding on restart, purging by age, lookup by
 * tag id, and protein lookup by full sub-order key.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.Model
{
    public interface IModelRepository
    {
        Dictionary<string, OrderModel> Orders { get; }
        OrderModel GetOrder(string orderKey);
        OrderModel GetOrCreateOrder(string orderKey, string storeArea);
        Task StoreOrderAsync(OrderModel order);
        bool RemoveOrder(string orderKey);
        void ReCreateOrdersOnRestart();
        List<OrderModel> PurgeOrdersOlderThan(DateTime timeLimit);
        List<OrderModel> GetOrdersByTagId(string tagId);
        Protein GetProtein(string fullSubOrderKey);
    }
}
