/*
 * Keeps an in-memory map of open LANRAREL orders keyed by order key, publishes it as an alert
 * message, and saves it to persistence. Reload replaces the map from the stored document and
 * republishes it. UpdateOrder adds or removes one order and, when the count changes, publishes the
 * map and saves it on a background task. PurgeOrdersOlderThan drops old entries and saves
 * synchronously. Both update methods lock on the dictionary object itself.
 */
namespace ZaldeVio.Plugin.SmartRouting.LanrarelAlertHandlers
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Threading.Tasks;
    using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
    using ZaldeVio.Contracts.TalvoNo.Messages;
    using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
    using ZaldeVio.Framework;
    using ZaldeVio.Framework.InternalServices;
    using ZaldeVio.Framework.InternalServices.PubSub;
    using ZaldeVio.Framework.Persistence;
    using ZaldeVio.Plugin.SmartRouting.Extensions;

    [Export(typeof(ILanrarelAlertManager))]
    public class LanrarelAlertManager : ILanrarelAlertManager
    {
        /// <summary>
        /// Holds the most recent background save started by UpdateOrder; each new save replaces
        /// this reference.
        /// </summary>
        public Task PersistTask;

        /// <summary>
        /// Reload assigns a new dictionary when a stored document exists, which discards any
        /// entries held before.
        /// </summary>
        internal Dictionary<string, LanrarelAlertOrder> LanrarelOrders = new Dictionary<string, LanrarelAlertOrder>();

        public LanrarelAlertManager()
        {
            this.Clock = SystemClock.Instance;
        }

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public IPersistence Persistence { get; set; }

        public IClock Clock { get; set; }

        public void Reload()
        {
            // reload alerts from database
            using (var session = this.Persistence.OpenSession())
            {
                var data = session.Load<LanrarelAlertData>(LanrarelAlertData.Id);
                // With no stored document, the current map is kept and still republished.
                if (data != null)
                {
                    // Entries without an order key are dropped because they cannot be dictionary
                    // keys; duplicate keys in stored data would make ToDictionary throw.
                    this.LanrarelOrders =
                        data.LanrarelOrders.Where(a => a.OrderKey != null)
                            .ToDictionary(a => a.OrderKey, a => a);
                }
            }

            this.SendLanrarelAlertMessage(this.LanrarelOrders.Values);
        }

        public void UpdateOrder(Order order)
        {
            // lock model to avoid several tasks adding to us at the same time
            lock (this.LanrarelOrders)
            {
                // Comparing the count before and after decides whether anything changed. Re-adding
                // an existing key or removing an absent one leaves the count equal, so no message
                // or save follows.
                var sizeWas = this.LanrarelOrders.Count;

                // CANCELED or SERVED orders leave the alert list; Remove on an absent key does
                // nothing.
                if (order.ProductionStatus == ProductionOrderStatus.CANCELED || order.ProductionStatus == ProductionOrderStatus.SERVED)
                {
                    this.LanrarelOrders.Remove(order.OrderKey);
                }
                else if (!this.LanrarelOrders.ContainsKey(order.OrderKey) && !string.IsNullOrEmpty(order.PosSource))
                {
                    // Only new keys with a non-empty PosSource are added. PosSource here is the
                    // text before the first colon of the order key, so key "P1:123" gives "P1".
                    // The order's own PosSource goes into RecalledSource.
                    this.LanrarelOrders[order.OrderKey] = new LanrarelAlertOrder()
                    {
                        OrderKey = order.OrderKey,
                        CreatedAtUtc = this.Clock.UtcNow,
                        Major = order.Major.ToString(),
                        PosSource = order.OrderKey.Split(':').First(),
                        Pod = (int)order.PodType,
                        TrackSaleStatus = (int)order.TrackSaleStatus,
                        RecalledSource = string.Empty
                    };

                    this.LanrarelOrders[order.OrderKey].RecalledSource = order.PosSource;
                    this.LanrarelOrders[order.OrderKey].RemPod = (int)order.RemPodType;
                }

                if (this.LanrarelOrders.Count != sizeWas)
                {
                    // send alert message so it shows up on the alert
                    this.SendLanrarelAlertMessage(this.LanrarelOrders.Values);

                    // also save a new alert persist objet
                    var alert = new LanrarelAlertData
                    {
                        LanrarelOrders = this.LanrarelOrders.Values.ToList()
                    };
                    // The save runs on another task using the list built above, so later additions
                    // or removals in the map do not change which entries it writes.
                    this.PersistTask = TaskEx.Run(() => this.Persist(alert));
                }
            }
        }

        /// <summary>
        /// Each call sends the whole list, oldest first, rather than only the order that changed.
        /// </summary>
        private void SendLanrarelAlertMessage(IEnumerable<LanrarelAlertOrder> lanrarelOrders)
        {
            // sort messages by created at utc to make testing / debugging easier
            this.MessageHub.PublishAsync(new LanrarelAlertCellMessage
            {
                LanrarelOrders = lanrarelOrders.OrderBy(p => p.CreatedAtUtc).ToList<LanrarelOrder>()
            });
        }

        /// <summary>
        /// Writes the full list under the fixed LanrarelAlertData.Id, so a single document holds
        /// all alerts.
        /// </summary>
        private void Persist(LanrarelAlertData alert)
        {
            using (var session = this.Persistence.OpenSession())
            {
                session.Store(alert, LanrarelAlertData.Id);
                session.SaveChanges();
            }
        }

        public void PurgeOrdersOlderThan(DateTime utc)
        {
            // lock model to avoid several tasks adding to us at the same time
            lock (this.LanrarelOrders)
            {
                // Entries created at or before the cutoff are removed, so an entry created exactly
                // at the cutoff time is purged too.
                var ordersToRemove = this.LanrarelOrders.Where(kv => kv.Value.CreatedAtUtc <= utc)
                    .Select(kv => kv.Key)
                    .ToList();

                if (ordersToRemove.Count > 0)
                {
                    ordersToRemove.ForEach(key => this.LanrarelOrders.Remove(key));
                    // Unlike UpdateOrder, this save runs synchronously inside the lock, and no
                    // alert message is published.
                    this.Persist(new LanrarelAlertData
                    {
                        LanrarelOrders = this.LanrarelOrders.Values.ToList()
                    });
                }
            }
        }
    }

    /// <summary>
    /// Extends the published order type with the creation time used for sorting and purging, and
    /// the order key used as the map key.
    /// </summary>
    public class LanrarelAlertOrder : LanrarelOrder
    {
        public DateTime CreatedAtUtc
        {
            get; set;
        }

        public string OrderKey
        {
            get; set;
        }
    }

    public class LanrarelAlertData
    {
        /// <summary>
        /// Fixed document key, so load and store always address the same single record.
        /// </summary>
        public const string Id = "LanrarelAlert";

        /// <summary>
        /// Starts with an empty list rather than null.
        /// </summary>
        public LanrarelAlertData()
        {
            this.LanrarelOrders = new List<LanrarelAlertOrder>();
        }

        public List<LanrarelAlertOrder> LanrarelOrders
        {
            get; set;
        }
    }
}
