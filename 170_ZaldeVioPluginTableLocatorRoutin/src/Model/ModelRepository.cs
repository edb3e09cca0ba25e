/*
 * In-memory store of order models keyed by order key, shared by the routing rules and backed by a
 * persistence layer. Lookups, inserts and removals on the dictionary take one lock.
 * StoreOrderAsync debounces saves per order with cancellation tokens, so only the last call within
 * 500 ms writes. ReCreateOrdersOnRestart reloads saved orders into memory. PurgeOrdersOlderThan
 * drops old entries from memory and then deletes them from storage.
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
using ZaldeVio.Framework.Persistence;
using ZaldeVio.Plugin.TableLocatorRouting.Helpers;

namespace ZaldeVio.Plugin.TableLocatorRouting.Model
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
    }

    [Export(typeof (IModelRepository))]
    public class ModelRepository : IModelRepository
    {
        /// <summary>
        /// Guards _orders. _cancellationTokens is locked on itself instead.
        /// </summary>
        private readonly object _mutex = new object();

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IPersistence Persistence { get; set; }

        private readonly Dictionary<string, OrderModel> _orders = new Dictionary<string, OrderModel>();
        /// <summary>
        /// Holds the token source of each order's pending save, so a newer save can cancel the
        /// older one.
        /// </summary>
        private readonly Dictionary<string, CancellationTokenSource> _cancellationTokens = new Dictionary<string, CancellationTokenSource>();

        public ModelRepository()
        {
            Logger = EmptyLogger.Instance;
        }

        public Dictionary<string, OrderModel> Orders
        {
            get { return _orders; }
        }

        public OrderModel GetOrder(string orderKey)
        {
            lock(_mutex)
            {
                OrderModel order;
                // TryGetValue leaves order null when the key is absent, so an unknown key returns
                // null instead of throwing.
                _orders.TryGetValue(orderKey, out order);
                return order;
            }
        }

        public List<OrderModel> GetOrdersByTagId(string tagId)
        {
            lock(_mutex)
            {
                // A linear scan that returns a new list, so callers can iterate it after the lock
                // is released.
                return _orders.Select(t => t.Value).Where(orderModel => orderModel.TagId == tagId).ToList();
            }
        }

        /// <summary>
        /// The check and the insert happen under one lock, so concurrent callers for the same key
        /// get the same model. An existing model keeps its original store area.
        /// </summary>
        public OrderModel GetOrCreateOrder(string orderKey, string storeArea)
        {
            lock(_mutex)
            {
                OrderModel order;
                if(_orders.TryGetValue(orderKey, out order))
                    return order;

                order = new OrderModel {OrderKey = orderKey, StoreArea = storeArea};
                _orders[orderKey] = order;

                return order;
            }
        }

        /// <summary>
        /// Debounced save: each call cancels the pending save for the same order key and then waits
        /// 500 ms. For example, with three calls 100 ms apart, only the third reaches the database,
        /// and the first two tasks end cancelled.
        /// </summary>
        public async Task StoreOrderAsync(OrderModel order)
        {
            CancellationTokenSource cancellationTokenSource;
            lock(_cancellationTokens)
            {
                _cancellationTokens.TryGetValue(order.OrderKey, out cancellationTokenSource);
                if(cancellationTokenSource != null)
                    cancellationTokenSource.Cancel();

                cancellationTokenSource = new CancellationTokenSource();

                _cancellationTokens[order.OrderKey] = cancellationTokenSource;
            }

            CancellationToken ct = cancellationTokenSource.Token;

            await TaskEx.Delay(500, ct);

            // Covers a cancel that lands just as the delay completes.
            ct.ThrowIfCancellationRequested();

            using(IAsyncPersistenceSession session = Persistence.OpenAsyncSession())
            {
                await session.StoreAsync(order);

                await session.SaveChangesAsync();
            }

            // Removi o toke se ele esta atual, assim evitando remover a proxima requisicao.
            lock(_cancellationTokens)
            {
                if(_cancellationTokens[order.OrderKey] == cancellationTokenSource)
                    _cancellationTokens.Remove(order.OrderKey);
            }
        }

        public void ReCreateOrdersOnRestart()
        {
            try
            {
                using(IPersistenceSession session = Persistence.OpenSession())
                {
                    // Reads the documents whose ids start with "Orders/", the same prefix that
                    // OrderModel uses for its DocumentId.
                    IEnumerable<OrderModel> result = session.LoadAllStartingWith<OrderModel>("Orders/", 128);

                    lock(_mutex)
                    {
                        foreach(OrderModel order in result)
                        {
                            // Loaded models overwrite any in-memory entry with the same key.
                            _orders[order.OrderKey] = order;
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Load failures are only logged at debug level and are not rethrown.
                Logger.WriteDebug("Error loading orders from database", ex);
            }
        }

        /// <summary>
        /// Returns true whether or not the key was present.
        /// </summary>
        public bool RemoveOrder(string orderKey)
        {
            lock(_mutex)
            {
                _orders.Remove(orderKey);
            }

            return true;
        }

        /// <summary>
        /// Removes models created at or before the given UTC time from memory, then deletes their
        /// documents. It saves after every 25 deletes and once more at the end. For example, 60
        /// models give saves after 25, 50 and 60.
        /// </summary>
        public List<OrderModel> PurgeOrdersOlderThan(DateTime utc)
        {
            List<OrderModel> deleted;
            lock(_mutex)
            {
                deleted = _orders.Values.Where(order => order.ModelCreationTimeUtc <= utc).ToList();
                deleted.Each(order => _orders.Remove(order.OrderKey));
            }
            int count = deleted.Count;
            if(count > 0)
            {
                string orderKeys = string.Join(",", deleted.Select(order => order.OrderKey));
                Logger.Info(Logs.OrdersPurged, count, orderKeys);
            }

            // When persistence is null or the deletion throws, the models are already gone from
            // memory but an empty list is returned.
            if(Persistence != null)
            {
                try
                {
                    int i = 0;
                    using(IPersistenceSession session = Persistence.OpenSession())
                    {
                        foreach(OrderModel order in deleted)
                        {
                            session.DeleteById(order.DocumentId);
                            if(++i % 25 == 0)
                            {
                                session.SaveChanges();
                            }
                        }
                        session.SaveChanges();
                    }

                    return deleted.ToList();
                }
                catch(Exception ex)
                {
                    Logger.WriteDebug("Error purging orders from database", ex);
                }
            }

            return new List<OrderModel>();
        }
    }
}
