/*
 * Stores uploaded STLD point-of-sale event XML as individual event records, answers queries by
 * rebuilding a TLD XML document from those records, and purges old records on a daily timer. Store
 * parses each upload and skips events whose RegId is not above the last one recorded per node in a
 * BusinessDayInfo document. It then saves the new records and the store id in one session and
 * publishes one message per new record. Query filters the subset index by POS, event type,
 * sequence and business day, and pages results by sequence. OnStart builds the purge timer and
 * rebuilds it whenever the purge times or the system clock change, and OnStop tears all of this
 * down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

using Microsoft.Win32;

using ZaldeVio.Contracts.PosContracts.Stld;

using ZaldeVio.Framework;
using ZaldeVio.Framework.DataPurge;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Plugin.StldDb
{
    /// <summary>
    /// Exported through MEF as the IStldDb implementation, and tagged for data purge of
    /// StldEventRecord with Term.Short.
    /// </summary>
    [Export(typeof(IStldDb))]
    [DataPurge(typeof(StldEventRecord), Term.Short)]
    public class StldDbPlugin  : StldDbBase
    {
        #region Constants

        /// <summary>
        /// Fixed key under which Store saves and Query loads the single StldInfoRecord, so each
        /// Store overwrites the store id saved by the previous upload.
        /// </summary>
        private const string StldInfoId = "stldinfo/1";

        /// <summary>
        /// Written as the logVersion attribute, alongside swVersion, of every TLD document that
        /// Query returns.
        /// </summary>
        private const string StldLogVersion = "1.0-20090415";

        private const string StldSwVersion = "build 6.1 HEAD xxxxxxxxxxxxxxx";

        private const string TimerName = "DeleteOldRecords";

        /// <summary>
        /// Number of records deleted per session in the purge loop; a page of exactly this size
        /// means more matches may remain.
        /// </summary>
        private const int DeletePageSize = 50;

        /// <summary>
        /// A purge cycle ends once the running total exceeds this value, and any remaining records
        /// wait for a later run.
        /// </summary>
        private const int MaxDeletionsPerCycle = 50000;

        #endregion

        #region Fields

        public readonly Config Config = new Config();

        /// <summary>
        /// Shared fallback clock, used whenever no IClock is imported or null is assigned.
        /// </summary>
        private static readonly IClock CurrentClock = new SystemClock();

        private ILogger _logger;

        private IClock _clock;

        private ITimer _deleteOldRecordsTimer;

        #endregion

        #region Properties

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public IPersistence Persistence { get; set; }

        [Import]
        public ILogger Logger
        {
            // Falls back to EmptyLogger, so callers write log entries without checking for null.
            get { return _logger ?? EmptyLogger.Instance; }
            set { _logger = value ?? EmptyLogger.Instance; }
        }

        [Import]
        public IClock Clock
        {
            // Same fallback pattern as Logger, using the shared SystemClock.
            get { return _clock ?? CurrentClock; }
            set { _clock = value ?? CurrentClock; }
        }

        [Import]
        public IScheduler Scheduler { get; set; }

        public override IEnumerable<LogDescriptor> LogTable { get { return Logs.Table; } }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the purge timer, then subscribes to configuration changes and clock changes, each
        /// of which rebuilds the timer.
        /// </summary>
        public override 
            void OnStart() 
        {
            SetupPurgeScheduler();
            Config.TimesToExecutePurge.SectionChanged += TimesToExecutePurgeOnSectionChanged;
            SystemEvents.TimeChanged += SystemEventsOnTimeChanged;
        }

        /// <summary>
        /// Disposes the timer and unsubscribes both handlers. SystemEvents.TimeChanged is a static
        /// event, so without the unsubscription the plugin would stay referenced and keep
        /// rescheduling.
        /// </summary>
        public override void OnStop()
        {
            _deleteOldRecordsTimer?.Dispose();
            Config.TimesToExecutePurge.SectionChanged -= TimesToExecutePurgeOnSectionChanged;
            SystemEvents.TimeChanged -= SystemEventsOnTimeChanged;
        }

        /// <summary>
        /// Logs the change, then replaces the timer with one aimed at the nearest of the new purge
        /// times.
        /// </summary>
        private void TimesToExecutePurgeOnSectionChanged(object sender, EventArgs eventArgs)
        {
            Logger.Write(Logs.ParameterChanged);
            SetupPurgeScheduler();
        }

        /// <summary>
        /// Runs as the timer callback. Exceptions are logged here rather than rethrown, so they do
        /// not reach the scheduler.
        /// </summary>
        private void DeleteRecordsOlderThan(TimeSpan age)
        {
            try
            {
                // The cutoff is the current time minus the configured age; with the default of 15
                // days, records whose BusinessDate is more than 15 days before now are deleted.
                var minimumAge = Clock.Now - age;
                var totalDeleted = 0;

                Logger.WriteDebug($"Starting to delete old STLD event records older than {minimumAge}.");

                List<StldEventRecord> page;
                // The loop continues while pages come back full and the total has not passed
                // MaxDeletionsPerCycle. For example, 120 matches give pages of 50, 50 and 20, and
                // the loop stops after the short page with 120 deleted.
                do
                {
                    // Each page uses its own session and SaveChanges, so pages already deleted
                    // stay deleted if a later page fails.
                    using (var session = Persistence.OpenSession())
                    {
                        // No offset is applied; each round re-runs the same filter and deletes
                        // whatever it returns.
                        page = session
                            .Search(StldEventRecordSubsetIndexDefinition.Instance)
                            .Where(_ => _.BusinessDate < minimumAge)
                            .Take(DeletePageSize)
                            .ToList();

                        page.ForEach(record => session.Delete(record));
                        session.SaveChanges();
                    }

                    totalDeleted += page.Count;

                    // Pauses five seconds after every page, including the last one, so each page
                    // adds five seconds to a run.
                    System.Threading.Thread.Sleep(5000);

                } while (page.Count == DeletePageSize && totalDeleted <= MaxDeletionsPerCycle);

                Logger.Write(Logs.PurgeFinished, totalDeleted, minimumAge);
            }
            catch (Exception ex)
            {
                Logger.Write(Logs.PurgeFailed, ex.Message);
                Logger.WriteDebug("Failed to delete old STLD event records.", ex);
            }
        }

        [ExcludeFromCodeCoverage]
        private void SystemEventsOnTimeChanged(object sender, EventArgs eventArgs)
        {
            Logger.Write(Logs.SystemClockChanged);
            SetupPurgeScheduler();
        }

        /// <summary>
        /// Replaces the purge timer with one that first fires at the nearest configured time of day
        /// and then repeats every 24 hours.
        /// </summary>
        private void SetupPurgeScheduler()
        {
            // After the first call a previous timer exists; it is halted and disposed, so only the
            // new schedule remains.
            if (!ReferenceEquals(_deleteOldRecordsTimer, null))
            {
                _deleteOldRecordsTimer.Change(TimeSpan.FromMilliseconds(-1), TimeSpan.FromMilliseconds(-1));
                _deleteOldRecordsTimer.Dispose();
            }

            var times = Config.TimesToExecutePurge.Elements == null || Config.TimesToExecutePurge.Elements.Count == 0 ?
                        Config.TimesToExecutePurge.DefaultElements :
                        Config.TimesToExecutePurge.Elements;

            var now = Clock.Now;
            // For each configured time, the next occurrence is today at that time, or tomorrow if
            // that time has already passed. For example, at 10:00 with 03:00 and 15:00 configured,
            // the 03:00 entry is 17 hours away and the 15:00 entry 5 hours (18,000,000 ms), so
            // 15:00 is chosen.
            var nextClosestTime = times.Select(e =>
                                               {
                                                   var time = e.TimeToExecutePurge.Value;
                                                   var triggerAt = new DateTime(now.Year, now.Month, now.Day, time.Hour, time.Minute, time.Second);

                                                   // A time equal to now stays today, which gives a due
                                                   // time of zero.
                                                   if (now > triggerAt)
                                                   {
                                                       triggerAt = triggerAt.AddDays(1);
                                                   }

                                                   return new
                                                   {
                                                       Time = time,
                                                       TimeLeftToTriggerCallback = (triggerAt - now).TotalMilliseconds
                                                   };
                                               })
                                       .OrderBy(e => e.TimeLeftToTriggerCallback)
                                       .First();

            // The callback reads Config.DeleteRecordsOlderThan at each firing, so a changed age
            // applies to the next run without rescheduling.
            _deleteOldRecordsTimer = Scheduler.CreateTimer(TimerName,
                                                           () => DeleteRecordsOlderThan(Config.DeleteRecordsOlderThan.Value),
                                                           TimeSpan.FromMilliseconds(nextClosestTime.TimeLeftToTriggerCallback),
                                                           TimeSpan.FromDays(1));

            Logger.Write(Logs.PurgeInformation, nextClosestTime.Time.ToString());
        }

        // expected format is "YYYYMMDD"
        private static string GetPosDateFromString(string value)
        {
            var pos1 = value.Substring(0, 4); // YYYY
            var pos2 = value.Substring(4, 2); // MM
            var pos3 = value.Substring(6, 2); // DD

            // The eight characters are split 4, 2, 2 and joined with hyphens so that
            // DateTime.Parse reads them as year, month and day; input shorter than eight
            // characters makes Substring throw ArgumentOutOfRangeException.
            return string.Join("-", pos1, pos2, pos3);
        }

        /// <summary>
        /// Throws ArgumentException on blank input. An XmlException is logged and rethrown, other
        /// parsing failures propagate unlogged, and persistence failures are logged and rethrown;
        /// in every failure case nothing from this call is published.
        /// </summary>
        public override void Store(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
            {
                throw new ArgumentException("Value cannot be null, empty or white spaces.", nameof(xml));
            }

            XElement posXml;

            // One session covers loading the BusinessDayInfo, staging the new records and the
            // single SaveChanges, so the per-node marks and the events they cover are saved
            // together.
            using (var session = Persistence.OpenSession())
            {
                DateTime businessDate;
                var records = new List<StldEventRecord>();
                int storeId;

                try
                {
                    posXml = XElement.Parse(xml);
                    storeId = posXml.GetAttribute("storeId", default(int));
                    // The businessDate attribute is read as YYYYMMDD text and converted to the
                    // DateTime that each record carries.
                    businessDate = DateTime.Parse(GetPosDateFromString(posXml.GetAttribute("businessDate")));

                    // The same attribute, read as an int, forms the BusinessDayInfo key together
                    // with the store id.
                    var businessDay = posXml.GetAttribute("businessDate", default(int));
                    // An existing document for this store and day supplies the RegIds already
                    // stored; otherwise tracking starts empty.
                    var businessDayInfo = session.Load<BusinessDayInfo>(BusinessDayInfo.GetDocumentKey(storeId, businessDay))
                                          ?? new BusinessDayInfo(storeId, businessDay);

                    var nodes = posXml.Elements("Node");
                    foreach (var node in nodes)
                    {
                        var nodeId = node.GetAttribute("id");

                        int lastNodeRecord;
                        // For a node not seen before, lastNodeRecord stays 0, so every positive
                        // RegId counts as new.
                        businessDayInfo.LastRecordIdPerNode.TryGetValue(nodeId, out lastNodeRecord);

                        node.Elements("Event").Each(e =>
                        {
                            var recordId = int.Parse(e.GetAttribute("RegId"));

                            // lastNodeRecord rises with each accepted event. With 10 already
                            // stored, RegIds 8, 11 and 12 store 11 and 12 and leave 12, and any
                            // later event in the node with a RegId of 12 or lower is skipped.
                            if (recordId <= lastNodeRecord)
                            {
                                // skipping this event because it has already been stored
                                return;
                            }

                            lastNodeRecord = recordId;

                            var eventType = e.GetAttribute("Type");
                            
                            var record = new StldEventRecord
                                             {
                                                 BusinessDate = businessDate,
                                                 PosId = nodeId,
                                                 EventId = recordId,
                                                 EventType = eventType,
                                                 EventTime = e.GetAttribute("Time"),
                                                 Event = e
                                             };

                            records.Add(record);
                        });

                        // always set the LastRecordIdPerNode, even if no new events were found
                        businessDayInfo.LastRecordIdPerNode[nodeId] = lastNodeRecord;
                        // Store is called once per node on the same object; its contents are
                        // written by the SaveChanges further down.
                        session.Store(businessDayInfo);
                    }
                }
                catch (XmlException ex)
                {
                    Logger.Write(Logs.XmlParseError, ex.Message);
                    throw;
                }

                // Event records and the store id are saved only when the whole upload has parsed.
                try
                {
                    foreach (var record in records)
                    {
                        session.Store(record);
                    }

                    // Overwrites the single info document under StldInfoId with this upload's
                    // store id.
                    session.Store(new StldInfoRecord {StoreId = storeId}, StldInfoId);

                    session.SaveChanges();
                }
                catch (Exception ex)
                {
                    Logger.Write(Logs.PersistStldRecordError, ex.Message);
                    throw;
                }

                // Messages go out only after SaveChanges succeeds, one per newly stored event,
                // with the event XML serialized to text; the PublishAsync calls are not awaited.
                foreach (var record in records)
                {
                    MessageHub.PublishAsync(new StldNewEventMessage
                                                {
                                                    BusinessDate = businessDate,
                                                    PosId = record.PosId,
                                                    Event = record.Event.ToString(),
                                                    EventType = record.EventType,
                                                    Sequence = record.Sequence
                                                });
                }
            }
        }

        /// <summary>
        /// Builds one TLD document for a single business day. When no date is given, it uses the
        /// latest BusinessDate matching the POS, event type and sequence filters, or today when
        /// nothing matches.
        /// </summary>
        public override string Query(StldQueryInfo info = null)
        {
            var innerInfo = info ?? new StldQueryInfo();

            DateTime businessDate;
            StldInfoRecord stldInfoRecord;
            List<StldEventRecord> records;
            IPersistenceQueryStatistics statistics;

            using (var session = Persistence.OpenSession())
            {
                if (!innerInfo.BusinessDate.HasValue)
                {
                    // get the most recent day if no day is specified
                    IQueryable<StldEventRecord> innerQueryForBusinessDate = session.Search(StldEventRecordSubsetIndexDefinition.Instance)
                                                           .Statistics(out statistics);
                    FillQuery(innerInfo, ref innerQueryForBusinessDate);

                    var lastDay = innerQueryForBusinessDate.OrderByDescending(record => record.BusinessDate)
                                                           .Take(1)
                                                           .Select(record => record.BusinessDate)
                                                           .ToList();

                    // Clock.Today is used when the filters match no record at all, which gives an
                    // empty day.
                    businessDate = lastDay.Any() ? lastDay.First() : Clock.Today;
                }
                else
                {
                    businessDate = innerInfo.BusinessDate.Value;
                }

                // Both queries apply the same filters. The statistics out value is reassigned
                // here, so the end attribute is computed against this day-filtered query.
                IQueryable<StldEventRecord> injectStatistics = session.Search(StldEventRecordSubsetIndexDefinition.Instance)
                                              .Statistics(out statistics);
                FillQuery(innerInfo, ref injectStatistics);

                // Covers the whole calendar day from midnight to 23:59:59.999, whatever time of
                // day businessDate carries.
                var endDate = new DateTime(businessDate.Year, businessDate.Month, businessDate.Day, 23, 59, 59, 999);
                injectStatistics = injectStatistics.Where(record => record.BusinessDate >= businessDate.Date &&
                                                                    record.BusinessDate <= endDate);

                // With FromSequence set, this returns the first ResultSize records at or after
                // that sequence; otherwise it returns the last ResultSize records of the day,
                // re-sorted ascending. For example, sequences 1 to 10 with ResultSize 3 give 8, 9
                // and 10 without FromSequence, and 5, 6 and 7 with FromSequence 5.
                records = innerInfo.FromSequence > 0 ? 
                          injectStatistics.OrderBy(record => record.Sequence)
                                          .Take(innerInfo.ResultSize)
                                          .ToList() :
                          injectStatistics.OrderByDescending(record => record.Sequence)
                                          .Take(innerInfo.ResultSize)
                                          .OrderBy(record => record.Sequence)
                                          .ToList();

                // The store id falls back to 0 when no upload has saved an info record yet.
                stldInfoRecord = session.Load<StldInfoRecord>(StldInfoId) ?? new StldInfoRecord {StoreId = 0};
            }

            var result = new XElement("TLD",
                                      new XAttribute("logVersion", StldLogVersion),
                                      new XAttribute("storeId", stldInfoRecord.StoreId),
                                      new XAttribute("businessDate", businessDate.ToString("yyyyMMdd")),
                                      new XAttribute("swVersion", StldSwVersion));

            var eventList = new List<XElement>();

            // Records are grouped into one Node element per PosId, each listing its event XML
            // ordered by the numeric RegId attribute; every node is reported as Online.
            records
                .GroupBy(record => record.PosId)
                .Each(record =>
                      {
                          var node = new XElement("Node",
                                                  new XAttribute("id", record.Key),
                                                  new XAttribute("nodeStatus", "Online"),
                                                  record.Select(@event => @event.Event)
                                                        .OrderBy(@event => int.Parse(@event.Attribute("RegId").Value)));

                          eventList.Add(node);
                      });

            if (eventList.Any())
            {
                // checkPoint is the highest Sequence returned; it is left out, along with the
                // nodes, when nothing matched.
                result.Add(new XAttribute("checkPoint", records.Max(record => record.Sequence)));
                result.Add(eventList);
            }

            // end is true when this page holds every match the day query counted: 3 records out of
            // 3 gives true, and 3 out of 10 gives false.
            var end = records.Count >= statistics.TotalResults;
            result.Add(new XAttribute("end", end),
                       new XAttribute("productionStatus", "online"));

            return result.ToString();
        }

        /// <summary>
        /// Narrows the query in place through ref. A blank PosId or EventType, or a FromSequence of
        /// 0 or less, adds no filter.
        /// </summary>
        private void FillQuery(StldQueryInfo innerInfo, ref IQueryable<StldEventRecord> query)
        {
            if (!string.IsNullOrWhiteSpace(innerInfo.PosId))
            {
                query = query.Where(record => record.PosId == innerInfo.PosId);
            }

            if (!string.IsNullOrWhiteSpace(innerInfo.EventType))
            {
                query = query.Where(record => record.EventType == innerInfo.EventType);
            }

            if (innerInfo.FromSequence > 0)
            {
                query = query.Where(record => record.Sequence >= innerInfo.FromSequence);
            }
        }

        #endregion
    }
}
