/*
 * Stores, loads and deletes sales and production orders in persistence sessions, and publishes a
 * hub message after each production order store or delete and after each stored sale. It counts
 * paid transactions over day ranges through the per-day map-reduce index. A daily timer deletes
 * sales whose CreatedAt is older than the configured age, in pages with a pause between them.
 * SetupPurgeScheduler builds that timer at start and rebuilds it when the purge times section or
 * the system clock changes. Clock, Scheduler and Persistence must be set before OnStart runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using ZaldeVio.Contracts.PosContracts.Messages;
using ZaldeVio.Contracts.PosContracts.OrdersDb;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework;
using ZaldeVio.Framework.DataPurge;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Persistence;
using ZaldeVio.Plugin.OrdersDb.Configuration;

namespace ZaldeVio.Plugin.OrdersDb
{
    [DataPurge(typeof(Sale), Term.Short)]
    public class OrdersDbPlugin : OrdersDbBase, IDisposable
    {
        /// <summary>
        /// Sale document ids are this prefix plus the order key, so StoreSale and
        /// QuerySaleByOrderKey find the same document only while both use it.
        /// </summary>
        private const string SaleDocumentIdPrefix = "Orders/";
        private const string TimerName = "DeleteOldSales";
        /// <summary>
        /// Page size for production order deletes and for purge queries; the purge loop treats a
        /// page shorter than this as the last one.
        /// </summary>
        private const int DeletePageSize = 50;
        /// <summary>
        /// The loop keeps going while deletions &lt;= 20000, so a run can reach 20050: at 20000 the
        /// check still passes and one more page of 50 is deleted.
        /// </summary>
        private const int MaxDeletionsPerCycle = 20000;

        /// <summary>
        /// Current purge timer; SetupPurgeScheduler stops and replaces it, and Dispose releases it.
        /// </summary>
        private ITimer _deleteOldSalesTimer;

        public OrdersDbPlugin()
        {
            // A logger is present from construction, so the logging calls work even before imports
            // are set.
            Log = EmptyLogger.Instance;
            Config = new Config();
        }

        /// <summary>
        /// Sets only Persistence and MessageHub; Clock and Scheduler stay unset until assigned, and
        /// OnStart needs both.
        /// </summary>
        public OrdersDbPlugin(
            IPersistence persistence,
            IMessageHub messageHub
        ) : this()
        {
            Persistence = persistence;
            MessageHub = messageHub;
        }

        internal Config Config { get; }

        public override IEnumerable<LogDescriptor> LogTable => Logs.Table;

        [Import] internal ILogger Log { get; set; }
        [Import] internal IClock Clock { get; set; }
        [Import] internal IScheduler Scheduler { get; set; }
        [Import] internal IPersistence Persistence { get; set; }
        [Import] internal IMessageHub MessageHub { get; set; }

        /// <summary>
        /// Detaches both handlers so neither a config change nor a clock change can rebuild the
        /// timer afterwards, then releases the timer; OnStop also ends up here.
        /// </summary>
        public void Dispose()
        {
            Config.TimesToExecutePurge.SectionChanged -= TimesToExecutePurgeOnSectionChanged;
            SystemEvents.TimeChanged -= SystemEventsOnTimeChanged;

            _deleteOldSalesTimer?.Dispose();
        }

        public override void OnStart()
        {
            // The timer is built before the handlers are attached, so a handler that fires right
            // away replaces an existing timer.
            SetupPurgeScheduler();

            Config.TimesToExecutePurge.SectionChanged += TimesToExecutePurgeOnSectionChanged;
            SystemEvents.TimeChanged += SystemEventsOnTimeChanged;
            TaskEx.Run(() =>
            {
                using (var session = Persistence.OpenSession()) TakeSalesForPurge(session, DateTime.Now);
            });
        }

        public override void OnStop()
        {
            Dispose();
        }

        private void TimesToExecutePurgeOnSectionChanged(object sender, EventArgs eventArgs)
        {
            Log.Write(Logs.ParameterChanged);
            SetupPurgeScheduler();
        }

        [ExcludeFromCodeCoverage]
        private void SystemEventsOnTimeChanged(object sender, EventArgs eventArgs)
        {
            Log.Write(Logs.SystemClockChanged);
            SetupPurgeScheduler();
        }

        /// <summary>
        /// Saves the sale under its order-key id, then logs and publishes SaleModifiedMessage; a
        /// failure in either step is logged as StoreViewError with the exception message and
        /// rethrown to the caller.
        /// </summary>
        public override void StoreSale(Sale sale)
        {
            if (sale == null) throw new ArgumentNullException(nameof(sale));

            try
            {
                using (var session = Persistence.OpenSession())
                {
                    session.Store(sale, SaleDocumentIdPrefix + sale.OrderKey);
                    session.SaveChanges();
                }

                Log.WriteDebug("Sale {0} has been stored.".Fmt(sale.OrderKey));
                MessageHub.PublishAsync(new SaleModifiedMessage { Sale = sale });
            }
            catch (Exception ex)
            {
                Log.Write(Logs.StoreViewError, new object[] { ex.Message });
                throw;
            }
        }

        const string ProductionOrdersDocumentIdTemplate = "ProductionOrders/{0}/{1}";

        public override Sale QuerySaleByOrderKey(string orderKey)
        {
            using (var session = Persistence.OpenSession())
            {
                return session.Load<Sale>(SaleDocumentIdPrefix + orderKey);
            }
        }

        /// <summary>
        /// Each filter is applied only when its value is set, and Limit is applied after them; with
        /// no OrderBy, which sales Take keeps is left to the store.
        /// </summary>
        public override IEnumerable<Sale> QuerySales(QuerySalesParameters query)
        {
            using (var session = Persistence.OpenSession())
            {
                IQueryable<Sale> queryable = session.Query<Sale>();
                if (query.BusinessDay.HasValue)
                {
                    queryable = queryable.Where(sale => sale.BusinessDay == query.BusinessDay.Value);
                }
                if (query.PosId != null)
                {
                    queryable = queryable.Where(sale => sale.TenderPos == query.PosId);
                }
                if (query.Status.HasValue)
                {
                    queryable = queryable.Where(sale => sale.SaleStatus == query.Status.Value);
                }
                if (query.Limit.HasValue)
                {
                    queryable = queryable.Take(query.Limit.Value);
                }

                // The query is evaluated here, before its session is disposed.
                return queryable.ToList();
            }
        }

        public override void StoreProductionOrder(ProductionOrder productionOrder)
        {
            if (productionOrder == null) throw new ArgumentNullException(nameof(productionOrder));

            using (var session = Persistence.OpenSession())
            {
                session.Store(productionOrder, GetProductionOrderDocumentId(productionOrder));
                session.SaveChanges();
            }

            MessageHub.PublishAsync(new ProductionOrderModifiedMessage(productionOrder));
        }

        /// <summary>
        /// All orders share one session and one SaveChanges at the end, but each message is
        /// published inside the loop before that save.
        /// </summary>
        public override void StoreProductionOrders(IEnumerable<ProductionOrder> productionOrders)
        {
            if (productionOrders == null) throw new ArgumentNullException(nameof(productionOrders));

            using (var session = Persistence.OpenSession())
            {
                foreach (var productionOrder in productionOrders)
                {
                    session.Store(productionOrder, GetProductionOrderDocumentId(productionOrder));
                    var message = new ProductionOrderModifiedMessage(productionOrder);
                    MessageHub.PublishAsync(message);
                }
                session.SaveChanges();
            }
        }

        public override void DeleteProductionOrder(ProductionOrder productionOrder)
        {
            if (productionOrder == null) throw new ArgumentNullException(nameof(productionOrder));

            using (var session = Persistence.OpenSession())
            {
                session.DeleteById(GetProductionOrderDocumentId(productionOrder));
                session.SaveChanges();
            }

            var message = new ProductionOrderDeletedMessage(productionOrder);
            MessageHub.PublishAsync(message);
        }

        /// <summary>
        /// Deletes in sessions of DeletePageSize ids each. For 120 orders: indexes 0–49, 50–99,
        /// then 100–119 (the break stops at Count), with skip reaching 150 and ending the loop.
        /// Messages go out only after every page is saved, and an empty input opens no session.
        /// </summary>
        public override void DeleteProductionOrders(IEnumerable<ProductionOrder> productionOrders)
        {
            if (productionOrders == null) throw new ArgumentNullException(nameof(productionOrders));

            var skip = 0;
            // An input that is already a list is indexed directly; any other sequence is copied
            // once, so it is not enumerated again for the messages.
            var orders = productionOrders as IList<ProductionOrder> ?? productionOrders.ToList();
            if (orders.Count <= 0) return;

            do
            {
                using (var session = Persistence.OpenSession())
                {
                    for (int i = skip; i < skip + DeletePageSize; i++)
                    {
                        if (orders.Count <= i) break;
                        session.DeleteById(GetProductionOrderDocumentId(orders[i]));
                    }
                    session.SaveChanges();
                    skip += DeletePageSize;
                }
            } while (orders.Count > skip);

            foreach (var message in orders.Select(productionOrder => new ProductionOrderDeletedMessage(productionOrder)))
            {
                MessageHub.PublishAsync(message);
            }
        }

        private static string GetProductionOrderDocumentId(ProductionOrder productionOrder)
        {
            return GetProductionOrderDocumentId(productionOrder.OrderKey, productionOrder.RestaurantArea);
        }

        /// <summary>
        /// Ids have the form ProductionOrders/{orderKey}/{restaurantArea}, so the same order key in
        /// two areas gives two separate documents.
        /// </summary>
        private static string GetProductionOrderDocumentId(string orderKey, string restaurantArea)
        {
            return ProductionOrdersDocumentIdTemplate.Fmt(orderKey, restaurantArea);
        }

        public override ProductionOrder GetProductionOrder(string orderKey, string restaurantArea)
        {
            using (var session = Persistence.OpenSession())
            {
                return session.Load<ProductionOrder>(GetProductionOrderDocumentId(orderKey, restaurantArea));
            }
        }

        /// <summary>
        /// Compares date parts only, so the times of day in begin and end are ignored and both end
        /// days are included. The rows are fetched with ToList and summed in memory; no rows give
        /// 0.
        /// </summary>
        public override int TransactionCountPerPeriod(DateTime begin, DateTime end)
        {
            if (end < begin)
                throw new ArgumentOutOfRangeException(nameof(end), end, "End date cannot be lower than begin date.");

            using (var session = Persistence.OpenSession())
            {
                return session
                    .QueryMapReduce(TransactionCountPerDayIndexDefinition.Instance)
                    .Where(x => x.Date >= begin.Date && x.Date <= end.Date)
                    .ToList()
                    .Sum(x => x.Count);
            }
        }

        /// <summary>
        /// Finds the Monday-to-Sunday week holding date. DayOfWeek counts Sunday as 0, so Sunday
        /// maps to 6. For a Wednesday: 3 − 1 = 2, begin is two days back (Monday), end is six days
        /// later (Sunday).
        /// </summary>
        public override int TransactionCountPerWeek(DateTime date)
        {
            var dayOfWeek = (int)date.DayOfWeek - 1;
            if (dayOfWeek == -1) dayOfWeek = 6;
            var begin = date.Date.AddDays(-dayOfWeek);
            var end = begin.AddDays(6);

            return TransactionCountPerPeriod(begin, end);
        }

        /// <summary>
        /// For the 17th of a 30-day month: begin = date − 16 days = the 1st, end = begin + 29 days
        /// = the 30th.
        /// </summary>
        public override int TransactionCountPerMonth(DateTime date)
        {
            var begin = date.Date.AddDays(-(date.Day - 1));
            var end = begin.AddDays(DateTime.DaysInMonth(begin.Year, begin.Month) - 1);

            return TransactionCountPerPeriod(begin, end);
        }

        /// <summary>
        /// Cutoff = Clock.Now − age. Each pass opens a session, deletes up to one page of older
        /// sales, saves and sleeps 5 s, including after the last page. Errors are logged and not
        /// rethrown, so the timer callback returns normally, and pages already saved stay deleted.
        /// </summary>
        private void DeleteSalesOlderThan(TimeSpan age)
        {
            var minimumAge = Clock.Now - age;
            var deletions = 0;
            Log.WriteDebug("Starting to delete old sales older than {0}.".Fmt(minimumAge));

            try
            {
                List<Sale> salesToDelete;
                do
                {
                    using (var session = Persistence.OpenSession())
                    {
                        salesToDelete = TakeSalesForPurge(session, minimumAge);

                        salesToDelete.ForEach(sale => session.Delete(sale));
                        session.SaveChanges();
                    }
                    deletions += salesToDelete.Count;

                    Thread.Sleep(5000);
                } while (salesToDelete.Count == DeletePageSize && deletions <= MaxDeletionsPerCycle);

                Log.Write(Logs.PurgeFinished, new object[] { deletions, minimumAge });
            }
            catch (Exception ex)
            {
                Log.Write(Logs.PurgeFailed, new object[] { ex.Message });
                Log.WriteDebug("Failed to delete old sales.", ex);
            }
        }

        /// <summary>
        /// Strictly older than the cutoff; without ordering, which matching sales fill a page is
        /// left to the store.
        /// </summary>
        private static List<Sale> TakeSalesForPurge(IPersistenceSession session, DateTime minimumAge)
        {
            return session.Query<Sale>()
                .Where(sale => sale.CreatedAt < minimumAge)
                .Take(DeletePageSize)
                .ToList();
        }

        /// <summary>
        /// Stops the old timer with −1 ms due time and period, then releases it. An unset or empty
        /// configured list falls back to DefaultElements.
        /// </summary>
        private void SetupPurgeScheduler()
        {
            if (_deleteOldSalesTimer != null)
            {
                _deleteOldSalesTimer.Change(TimeSpan.FromMilliseconds(-1), TimeSpan.FromMilliseconds(-1));
                _deleteOldSalesTimer.Dispose();
            }

            var configList = Config.TimesToExecutePurge.Elements != null && Config.TimesToExecutePurge.Elements.Count != 0
                ? Config.TimesToExecutePurge.Elements
                : Config.TimesToExecutePurge.DefaultElements;

            // Each time is placed on today's date, or on tomorrow's if already past, and the
            // smallest delay wins. At 22:00 with 03:00 and 23:00 set: 03:00 gives 5 h, 23:00 gives
            // 1 h, so 23:00 is chosen.
            var now = Clock.Now;
            var next = configList.Select(configValue =>
                {
                    var time = configValue.TimeToExecutePurge.Value;
                    var executionTime = new DateTime(now.Year, now.Month, now.Day, time.Hour, time.Minute, time.Second);
                    if (now > executionTime)
                        executionTime = executionTime.AddDays(1);

                    return new
                    {
                        Time = time,
                        TimeLeftToTriggerCallback = (executionTime - now).TotalMilliseconds
                    };
                })
                .OrderBy(pair => pair.TimeLeftToTriggerCallback)
                .First();

            // Fires after the chosen delay and then every day. DeleteSalesOlderThan is read inside
            // the callback, so a changed age takes effect on the next run.
            _deleteOldSalesTimer = Scheduler.CreateTimer(
                TimerName,
                () => DeleteSalesOlderThan(Config.DeleteSalesOlderThan.Value),
                TimeSpan.FromMilliseconds(next.TimeLeftToTriggerCallback),
                TimeSpan.FromDays(1));

            Log.Write(Logs.PurgeInformation, new object[] { next.Time.ToString() });
        }
    }
}
