/*
 * Holds orders in memory, keyed by order key and guarded by one lock, and mirrors them to a
 * document store reached through the imported Persistence service. Reads and creation work only on
 * the dictionary. StoreOrderAsync debounces writes per order, so a burst of stores for one key
 * ends in a single save of the last order passed. ReCreateOrdersOnRestart reloads stored orders
 * into memory, and PurgeOrdersOlderThan removes old orders from memory first and then deletes them
 * from storage in batches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using ZaldeVio.Plugin.SmartRouting.Model.Order;

namespace ZaldeVio.Plugin.SmartRouting.Model
{
    [Export(typeof (IModelRepository))]
    public class ModelRepository : IModelRepository
    {
        /// <summary>
        /// Guards _orders; _cancellationTokens is locked on itself instead.
        /// </summary>
        private readonly object _mutex = new object();

        private readonly Dictionary<string, OrderModel> _orders = new Dictionary<string, OrderModel>();

        /// <summary>
        /// Per order key, the token source of the pending StoreOrderAsync call, used to cancel an
        /// earlier delayed save when a newer one arrives.
        /// </summary>
        private readonly Dictionary<string, CancellationTokenSource> _cancellationTokens =
            new Dictionary<string, CancellationTokenSource>();

        public ModelRepository()
        {
            // An [Import] can replace this default; until then Logger calls go to EmptyLogger.
            Logger = EmptyLogger.Instance;
        }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IPersistence Persistence { get; set; }

        public Dictionary<string, OrderModel> Orders
        {
            get { return _orders; }
        }

        public OrderModel GetOrder(string orderKey)
        {
            lock (_mutex)
            {
                OrderModel order;
                _orders.TryGetValue(orderKey, out order);
                return order;
            }
        }

        public List<OrderModel> GetOrdersByTagId(string tagId)
        {
            lock (_mutex)
            {
                return _orders.Select(a => a.Value).Where(orderModel => orderModel.TagId == tagId).ToList();
            }
        }

        public Protein GetProtein(string fullSubOrderKey)
        {
            // The order key is the part before the first underscore, so "A12_3" looks up order
            // "A12". Returns null when that order is missing or IsNullOrEmpty reports its protein
            // list empty.
            var order = GetOrder(fullSubOrderKey.Split('_')[0]);
            if (order != null && !order.ProteinList.IsNullOrEmpty())
            {
                return order.ProteinList.FirstOrDefault(protein => protein.FullSubOrderKey == fullSubOrderKey);
            }
            return null;
        }

        public OrderModel GetOrCreateOrder(string orderKey, string storeArea)
        {
            // Lookup and insert share one lock, so concurrent callers for a new key get the same
            // instance; storeArea is used only when the order is created.
            lock (_mutex)
            {
                OrderModel order;
                if (_orders.TryGetValue(orderKey, out order))
                {
                    return order;
                }
                order = new OrderModel { OrderKey = orderKey, StoreArea = storeArea, OrderCreatedTime = DateTime.UtcNow };
                _orders[orderKey] = order;
                return order;
            }
        }

        public async Task StoreOrderAsync(OrderModel order)
        {
                
            CancellationTokenSource cts = null;
            var orderKey = order.OrderKey;
            // Any earlier pending call for this key is cancelled, so only the newest order gets
            // written.
            lock (_cancellationTokens)
            {
                _cancellationTokens.TryGetValue(orderKey, out cts);
            }

            if (cts != null)
            {
                cts.Cancel();
            }
                    
            cts = new CancellationTokenSource();
            lock (_cancellationTokens)
            {
                _cancellationTokens[orderKey] = cts;
            }

            var token = cts.Token;
                
            // Waits 500 ms. A newer call for the same key cancels this token during that time and
            // ends this call without writing. The check below also catches a cancel that lands
            // just after the wait.
            await TaskEx.Delay(500, token);
            token.ThrowIfCancellationRequested();
                
            using (var session = Persistence.OpenAsyncSession())
            {
                await session.StoreAsync(order);
                await session.SaveChangesAsync();
            }

            lock (_cancellationTokens)
            {
                // Removes the entry only if it still belongs to this call, so a newer call's
                // pending source stays registered.
                if (_cancellationTokens[orderKey] == cts)
                {
                    _cancellationTokens.Remove(orderKey);
                }
            }
        }

        public void ReCreateOrdersOnRestart()
        {
            try
            {
                using (var session = Persistence.OpenSession())
                {
                    // Loads documents whose ids start with "Orders/", passing 128. Stored orders
                    // overwrite in-memory entries with the same key. Any exception is logged at
                    // debug level and not rethrown.
                    var orders =
                        session.LoadAllStartingWith<OrderModel>("Orders/", 128);

                    lock (_mutex)
                    {
                        foreach (var order in orders)
                        {
                            _orders[order.OrderKey] = order;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteDebug("Error purging orders from database", ex);
            }
        }

        public bool RemoveOrder(string orderKey)
        {
            lock (_mutex)
            {
                _orders.Remove(orderKey);
            }
            // Returns true whether or not the key was present.
            return true;
        }

        public List<OrderModel> PurgeOrdersOlderThan(DateTime utc)
        {
            List<OrderModel> purged;
            lock (_mutex)
            {
                // The cutoff is inclusive: an order created exactly at utc is purged. Memory is
                // purged under the lock before any storage work starts.
                purged = _orders.Values.Where(order => order.ModelCreationTimeUtc <= utc).ToList();
                purged.Each(order =>
                                {
                                    _orders.Remove(order.OrderKey);
                                });
            }

            var total = purged.Count;
            if (total > 0)
            {
                var orderKeys = string.Join(",", purged.Select(order => order.OrderKey));
                Logger.WriteDebug("Automatically purging {0} orders from the database: {1}".Fmt(total, orderKeys));
            }

            if (this.Persistence != null)
            {
                try
                {
                    int count = 0;
                    using(var session = Persistence.OpenSession())
                    {
                        foreach(var order in purged)
                        {
                            session.DeleteById(order.DocumentId);
                            // Saves every 25 deletions and once more at the end, so 60 purged
                            // orders are saved after 25, after 50, and then for the last 10.
                            if (++count % 25 == 0)
                            {
                                session.SaveChanges();
                            }
                        }
                        session.SaveChanges();
                    }

                    // Returns the purged orders; they are also returned when the storage delete
                    // fails, since memory was already purged.
                    return purged.ToList();
                }
                catch(Exception ex)
                {
                    Logger.WriteDebug("Error purging orders from database", ex);
                }
            }

            // Also reached when Persistence is null, in which case nothing is deleted from
            // storage.
            return purged;
        }
    }
}
