/*
 * Takes NP6 sale views as XML, stores each as a Sale in the orders database and, while
 * ShouldStoreViews is true, also as a View document in persistence keyed by order key, which
 * QueryByOrderKey reads back. OnStart drops stored views whose model version differs, then
 * schedules a daily purge timer at the nearest configured time. It also subscribes to purge-time,
 * system-clock and ShouldStoreViews changes; the first two rebuild the timer through
 * SetupPurgeScheduler. A purge deletes views older than the configured age in pages of 50. OnStop
 * calls Dispose, which removes those subscriptions and disposes the timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;
using ZaldeVio.Contracts.PosContracts.Np6ViewAdapter;
using ZaldeVio.Contracts.PosContracts.OrdersDb;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.DataPurge;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Persistence;
using ZaldeVio.Plugin.Np6ViewAdapter.Configuration;
using ZaldeVio.Plugin.Np6ViewAdapter.Objects;
using Logs = ZaldeVio.Plugin.Np6ViewAdapter.Logs;


namespace ZaldeVio.Plugin.Np6ViewAdapter
{
    /// <summary>
    /// NP6 View Adapter Plugin
    /// </summary>
    [DataPurge(typeof(View), Term.Short)]
    public class Np6ViewAdapterPlugin : Np6ViewAdapterBase, IDisposable
    {
        /// <summary>
        /// Name handed to Scheduler.CreateTimer for the purge timer.
        /// </summary>
        private const String TimerName = "DeleteOldViews";
        /// <summary>
        /// Views fetched, deleted and saved per session in the purge loop. A page shorter than this
        /// ends the loop.
        /// </summary>
        private const Int32 DeletePageSize = 50;
        /// <summary>
        /// The loop keeps going while the running total is at most this value, so one cycle can
        /// delete up to 20,050 views (400 full pages reach 20,000, and one more page still runs).
        /// </summary>
        private const Int32 MaxDeletionsPerCycle = 20000;

        /// <summary>
        /// Null until SetupPurgeScheduler first runs, and replaced on every reschedule.
        /// </summary>
        private ITimer _deleteOldViewsTimer;

        /// <summary>
        /// Initializes a new <see cref="Np6ViewAdapterPlugin"/> object.
        /// </summary>
        public Np6ViewAdapterPlugin()
        {
            // A no-op logger lets Log be called before an import replaces it. Config is created
            // here so every constructor has one.
            Log = EmptyLogger.Instance;
            Config = new Configuration.Config();
        }

        
        /// <summary>
        /// Lets callers supply the orders database and persistence directly. Chaining to this()
        /// still sets Log and Config, but Scheduler and Clock stay null unless assigned.
        /// </summary>
        public Np6ViewAdapterPlugin(IOrdersDb ordersDb = null, IPersistence persistence = null)
            : this()
        {
            OrdersDb = ordersDb;
            Persistence = persistence;
        }

        internal Configuration.Config Config { get; private set; }

        [Import]
        internal ILogger Log { get; set; }

        [Import]
        internal IScheduler Scheduler { get; set; }

        [Import]
        internal IClock Clock { get; set; }

        [Import]
        internal IOrdersDb OrdersDb { get; set; }

        [Import]
        internal IPersistence Persistence { get; set; }

        /// <summary>
        /// Gets a collection that maps log IDs to log messages for this extension.
        /// </summary>
        public override IEnumerable<LogDescriptor> LogTable
        {
            get { return Logs.Table; }
        }

        /// <summary>
        /// Undoes the subscriptions made in OnStart, cast to the same types. It also runs before
        /// OnStart, since it handles a null timer and removing absent handlers.
        /// </summary>
        public void Dispose()
        {
            ((ListSectionHolder)Config.TimesToExecutePurge).SectionChanged -= TimesToExecutePurgeOnSectionChanged;
            ((Parameter<Boolean>)Config.ShouldStoreViews).ValueChanged -= ShouldStoreViewsOnValueChanged;
            SystemEvents.TimeChanged -= SystemEventsOnTimeChanged;

            if (_deleteOldViewsTimer != null)
            {
                _deleteOldViewsTimer.Dispose();
            }
        }

        /// <summary>
        /// Performs external initialization.
        /// This method is executed when the application is started, at which 
        /// time all extensions are loaded and all database and external 
        /// resources are available for use.
        /// </summary>
        public override void OnStart()
        {
            // The version check runs first, so an outdated View collection is dropped before the
            // timer or the background query touch it.
            DropViewCollectionIfNecessary();
            SetupPurgeScheduler();

            ((ListSectionHolder)Config.TimesToExecutePurge).SectionChanged += TimesToExecutePurgeOnSectionChanged;
            SystemEvents.TimeChanged += SystemEventsOnTimeChanged;

            LogPersistenceStatus();

            ((Parameter<Boolean>)Config.ShouldStoreViews).ValueChanged += ShouldStoreViewsOnValueChanged;

            // Runs a purge query on a background task with its own session, so OnStart returns
            // without waiting for it.
            System.Threading.Tasks.TaskEx.Run(() =>
            {
                using (var session = Persistence.OpenSession())
                {
                    TakeViewsForPurge(session, System.DateTime.Now);
                }
            });
        }

        /// <summary>
        /// Performs external finalization.
        /// This method is executed when the application is stopped, at which 
        /// time all extensions are loaded and all database and external 
        /// resources are available for use.
        /// </summary>
        public override void OnStop()
        {
            Dispose();
        }

        /// <summary>
        /// Processes a sale, to be used in reports.
        /// </summary>
        public override void Store(XElement element)
        {
            // Parsing comes first, so bad XML throws (already logged by ParseFromXml) before
            // anything is stored.
            Sale sale = ParseFromXml(element);

            // The sale is stored before the view. If the view step later fails, the sale stays in
            // the orders database.
            try
            {
                Log.WriteDebug("Registering sale on OrdersDb: {0}".Fmt(sale.OrderKey));
                OrdersDb.StoreSale(sale);
            }
            catch (Exception exception)
            {
                Log.Write(Logs.SaleStoreError, exception.Message);
                throw new InvalidOperationException("Could not store a Sale object.", exception);
            }

            // The flag is read on every call, so toggling it takes effect for the next sale
            // without a restart.
            if (!((Parameter<Boolean>)Config.ShouldStoreViews).Value)
                return;

            try
            {
                var view = element.ToView();
                using (IPersistenceSession session = Persistence.OpenSession())
                {
                    // The document id is "Views/" plus the order key, so storing the same order
                    // key again targets the same document.
                    session.Store(view, view.GetDocumentId());
                    session.SaveChanges();
                }
            }
            catch (Exception exception)
            {
                // View-storage failures are logged only at debug level before being wrapped and
                // rethrown.
                Log.WriteDebug("{0}: {1}".Fmt("Could not store NP6 view on NP6ViewAdapter plugin", element), exception);
                throw new InvalidOperationException("Could not store NP6 view on NP6ViewAdapter plugin", exception);
            }
        }
        
        /// <summary>
        /// Processes a sale, to be used in reports
        /// </summary>
        public override void StoreXml(String xml)
        {
            // XElement.Parse throws on malformed XML before Store is reached.
            Store(XElement.Parse(xml));
        }

        /// <returns>The parsed XML of the <see cref="View"/> document with the given <paramref name="orderKey"/>, or null.</returns>
        public override XElement QueryByOrderKey(string orderKey)
        {
            // Returns null when no view exists for the key; otherwise the stored XML text is
            // parsed again.
            using (var session = Persistence.OpenSession())
            {
                var view = session.Load<View>(View.GetDocumentId(orderKey));
                return view != null ? XElement.Parse(view.Value) : null;
            }
        }

        /// <summary>
        /// Fired when the list of purge times changes; rebuilding picks the new nearest time.
        /// </summary>
        private void TimesToExecutePurgeOnSectionChanged(Object sender, EventArgs eventArgs)
        {
            Log.Write(Logs.ParameterChanged);
            SetupPurgeScheduler();
        }
        
        [ExcludeFromCodeCoverage]
        private void SystemEventsOnTimeChanged(Object sender, EventArgs eventArgs)
        {
            // A clock change shifts wall-clock targets, so the due time is recomputed.
            Log.Write(Logs.SystemClockChanged);
            SetupPurgeScheduler();
        }

        /// <summary>
        /// Parses the given XML element to a <see cref="Sale"/> Object.
        /// </summary>
        /// <param name="element">The XML element to parse.</param>
        /// <returns>The <see cref="Sale"/> object.</returns>
        public override Sale ParseFromXml(XElement element)
        {
            try
            {
                return element.ToSale();
            }
            catch (Exception exception)
            {
                Log.WriteDebug("Error while parsing sale view. Sale view XML: {0}".Fmt(element), exception);
                Log.Write(Logs.SaleParseError, exception.Message);
                throw new InvalidOperationException("Could not parse XElement to Sale object.", exception);
            }
        }

        /// <summary>
        /// Stops and disposes any existing timer, then picks the configured time whose next
        /// occurrence is soonest. Example: at 14:00 with times 03:00 and 20:00, 03:00 has passed
        /// and moves to tomorrow (13 h), while 20:00 is 6 h away, so the timer starts in 21,600,000
        /// ms and repeats daily.
        /// </summary>
        private void SetupPurgeScheduler()
        {
            if (_deleteOldViewsTimer != null)
            {
                // A period of -1 ms means infinite, which stops the timer firing before it is
                // disposed.
                _deleteOldViewsTimer.Change(TimeSpan.FromMilliseconds(-1), TimeSpan.FromMilliseconds(-1));
                _deleteOldViewsTimer.Dispose();
            }

            // Falls back to DefaultElements when no elements are configured. First() below needs
            // at least one entry.
            var enabledTimesToExecutePurge = Config.TimesToExecutePurge.Elements == null || Config.TimesToExecutePurge.Elements.Count == 0
                ? Config.TimesToExecutePurge.DefaultElements
                : Config.TimesToExecutePurge.Elements;

            var now = Clock.Now;

            var nextPurge = enabledTimesToExecutePurge
                .Select(i =>
                {
                    Time time = ((Parameter<Time>)i.TimeToExecutePurge).Value;
                    var target = new DateTime(now.Year, now.Month, now.Day, (Int32)time.Hour, (Int32)time.Minute, (Int32)time.Second);
                    // The comparison is strict, so a time equal to now fires immediately rather
                    // than tomorrow.
                    if (now > target) target = target.AddDays(1);
                    return new { Time = time, TimeLeftToTriggerCallback = (target - now).TotalMilliseconds };
                })
                .OrderBy(i => i.TimeLeftToTriggerCallback)
                .First();

            _deleteOldViewsTimer = Scheduler.CreateTimer(
                TimerName,
                () => DeleteViewsOlderThan(((Parameter<TimeSpan>)Config.DeleteViewsOlderThan).Value),
                TimeSpan.FromMilliseconds(nextPurge.TimeLeftToTriggerCallback),
                TimeSpan.FromDays(1));

            Log.Write(Logs.PurgeInformation, nextPurge.Time.ToString());
        }

        /// <summary>
        /// Cutoff is Clock.Now minus age; with age 30 days at 1 March 03:00, views created before
        /// 30 January 03:00 are deleted. Failures are logged, not rethrown, so the count of pages
        /// already deleted goes unreported.
        /// </summary>
        private void DeleteViewsOlderThan(TimeSpan age)
        {
            var createdBefore = Clock.Now - age;

            var viewsDeleted = 0;

            Log.WriteDebug("Starting to delete old views older than {0}.".Fmt(createdBefore));

            try
            {
                List<View> viewsForPurge;
                // Each page uses its own session and saves before the next query, so deleted views
                // are not returned again.
                do
                {
                    using (IPersistenceSession session = Persistence.OpenSession())
                    {
                        viewsForPurge = TakeViewsForPurge(session, createdBefore);
                        viewsForPurge.ForEach(view => session.Delete(view));
                        session.SaveChanges();
                    }
                    viewsDeleted += viewsForPurge.Count;
                }
                while (viewsForPurge.Count == DeletePageSize && viewsDeleted <= MaxDeletionsPerCycle);

                Log.Write(Logs.PurgeFinished, viewsDeleted, createdBefore);
            }
            catch (Exception exception)
            {
                Log.Write(Logs.PurgeFailed, exception.Message);
                Log.WriteDebug("Failed to delete old views.", exception);
            }
        }
        
        /// <summary>
        /// Returns up to DeletePageSize views whose CreatedAt is strictly before the given time, in
        /// the order the query yields them.
        /// </summary>
        private static List<View> TakeViewsForPurge(IPersistenceSession session, DateTime minimumAge)
        {
            return session.Query<View>()
                .Where(@_ => @_.CreatedAt < minimumAge)
                .Take(DeletePageSize)
                .ToList();
        }

        /// <summary>
        /// A missing version marker or a version other than CurrentVersion drops every stored View
        /// and writes a fresh marker. The debug message below is reached only after a drop.
        /// </summary>
        private void DropViewCollectionIfNecessary()
        {
            using (IPersistenceSession session = Persistence.OpenSession())
            {
                var viewDataVersion = session.Load<ViewDataVersion>(ViewDataVersion.DocumentId);

                if (viewDataVersion != null && viewDataVersion.Version == ViewDataVersion.CurrentVersion)
                    return;

                Persistence.DbCommands.DropCollection<View>();
                session.Store(new ViewDataVersion(), ViewDataVersion.DocumentId);
                session.SaveChanges();
            }

            Log.WriteDebug("Stored Views use a different version of View model. Therefore, stored views were deleted.");
        }

        /// <summary>
        /// Logs the current ShouldStoreViews value at startup and again on each change.
        /// </summary>
        private void LogPersistenceStatus()
        {
            string status = ((Parameter<Boolean>)Config.ShouldStoreViews).Value ? "enabled" : "disable";
            Log.Write(Logs.ViewPersistenceInfo, status);
        }

        private void ShouldStoreViewsOnValueChanged(object sender, ParameterChangedEventArgs<Parameter<bool>, bool> parameterChangedEventArgs)
        {
            LogPersistenceStatus();
        }
    }
}
