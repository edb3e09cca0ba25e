/*
 * Pulls STLD data from an XML-RPC server page by page and stores it locally, tracking progress
 * through a persisted checkpoint and business date. OnStart configures the proxy and schedules a
 * timer whose callback, ImportStld, loops until the server reports no more content, returns
 * nothing, or repeats the requested position; its finally block rearms the timer. Before a page is
 * stored, ResolveIncompleteNodes requests any days missing locally between the stored day open and
 * a newly received one. RequestWay submits each job and waits for its payload through the poller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using CookComputing.XmlRpc;
using ZaldeVio.Contracts.PosContracts.Stld;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Plugin.StldConsumer
{
    public class StldConsumerPlugin : PluginBase
    {
        public readonly Config Config = new Config();

        [Import]
        internal ILogger Log { get; set; }

        [Import]
        internal IPersistence Persistence { get; set; }

        [Import]
        internal IStldDb StldDb { get; set; }

        [Import]
        internal IScheduler Scheduler { get; set; }

        public override IEnumerable<LogDescriptor> LogTable { get { return Logs.Table; } }

        /// <summary>
        /// Static, so import passes are serialized across every instance of the plugin; _timerLock
        /// separately keeps OnStop from disposing _timer while a pass rearms it.
        /// </summary>
        private static readonly object Padlock = new object();
        private readonly object _timerLock = new object();
        private ITimer _timer;
        /// <summary>
        /// True after a pass stored data; an empty response logs its warning only when the previous
        /// pass ended in this state, so the warning appears once per run of failures.
        /// </summary>
        private bool _lastImportWasOk = true;

        internal IWayRPC Rpc { get; set; }
        internal IWayRpcWaitable Waitable { get; set; }

        public StldConsumerPlugin()
        {
            Rpc = XmlRpcProxyGen.Create<IWayRPC>();
            Waitable = new WayRpcWaitable(Rpc, 2000);
        }

        public override void OnStart()
        {
            Log.Write(Logs.Started, typeof (StldConsumerPlugin).Name);
            ConfigureRpc();
            Config.SectionChanged += ConfigOnSectionChanged;
            // First pass runs one second after start with a -1 period; ImportStld rearms the timer
            // itself at the end of every pass.
            _timer = Scheduler.CreateTimer("StldConsumer", ImportStld, TimeSpan.FromMilliseconds(1000), TimeSpan.FromMilliseconds(-1));
            Log.WriteDebug("StldConsumerPlugin: Checkpoint restarted");
            // Clears only the stored checkpoint and keeps the saved business date, so the first
            // request after a start sends an empty checkpoint with the last known day.
            SaveCheckpoint(new StldCheckpoint());
        }

        public override void OnStop()
        {
            lock (_timerLock)
            {
                if (_timer != null)
                {
                    // Stops any pending callback before disposal; a pass already running still
                    // finishes, but no longer rearms the timer.
                    _timer.Change(-1, -1);
                    _timer.Dispose();
                    _timer = null;
                }
            }
        }

        private void ConfigOnSectionChanged(object sender, SectionChangedEventArgs sectionChangedEventArgs)
        {
            ConfigureRpc();
        }

        private void ConfigureRpc()
        {
            // Also runs on every config section change, so new URL and timeout values apply to the
            // next request without a restart.
            Rpc.Timeout = Config.Timeout.Value;
            Rpc.KeepAlive = false;
            var url = Config.Url.Value.ToString();
            Log.WriteDebug("Configuring RPC with the following URL: {0}".Fmt(url));
            Rpc.Url = url;
        }

        internal void ImportStld()
        {
            lock (Padlock)
            {
                try
                {
                    // Captures the previous pass's outcome, then marks this pass failed until a
                    // page is stored; an exception or empty response leaves the field false.
                    var lastImportWasOk = _lastImportWasOk;
                    _lastImportWasOk = false;
                    var hasMoreContent = true;
                    var maxEventsByRequest = Convert.ToString(Config.MaxEventsByRequest.Value);
                    while (hasMoreContent)
                    {
                        // Reread on each iteration, so every page continues from the position
                        // saved at the end of the previous one; a missing record or null value
                        // becomes an empty string.
                        var checkpoint = GetLastCheckpoint() ?? "";
                        var businessDate = GetLastBusinessDate() ?? "";
                        var response = RequestWay(businessDate,
                                                  "",
                                                  checkpoint,
                                                  maxEvents: maxEventsByRequest);
                        // An empty response ends the pass. If the requested day is older than
                        // yesterday, both position records are reset so the next pass starts with
                        // an empty date; otherwise the warning is logged only if the previous pass
                        // succeeded.
                        if (string.IsNullOrWhiteSpace(response))
                        {
                            if (IsOldStldRequestDate(businessDate))
                            {
                                Log.Write(Logs.ErrorOldDate, businessDate, checkpoint);
                                SaveCheckpoint(new StldCheckpoint());
                                SaveBusinessDate(new StldBusinessDate());
                            }
                            else if (lastImportWasOk)
                            {
                                Log.Write(Logs.WarningEmptyResponse, businessDate, checkpoint);
                            }
                            return;
                        }
                        var xml = XElement.Parse(response);
                        var newCheckpoint = xml.GetAttribute("checkPoint");
                        var newBusinessDate = xml.GetAttribute("businessDate");
                        // Case-insensitive, so "True" also continues the loop; any other value
                        // ends it after this page.
                        hasMoreContent = "true".Equals(xml.GetAttribute("hasMoreContent"), StringComparison.InvariantCultureIgnoreCase);

                        // The server returned the position that was requested, so the pass stops
                        // without storing the page and leaves _lastImportWasOk false.
                        if (newCheckpoint == checkpoint && newBusinessDate == businessDate)
                        {
                            Log.WriteDebug("Checkpoint was not changed - Checkpoint received from STLD: " + newCheckpoint);
                            return;
                        }

                        Log.WriteDebug("New Checkpoint: " + newCheckpoint + ", hasMoreContent: " + hasMoreContent);
                        // Runs before the page is stored, so the local day-open lookup still sees
                        // the previous day open rather than the one in this response.
                        ResolveIncompleteNodes(xml);
                        StldDb.Store(response);
                        _lastImportWasOk = true;
                        lastImportWasOk = true;

                        // Compared case-sensitively, unlike hasMoreContent. When the server marks
                        // the end, both records are cleared so the next request carries an empty
                        // date and checkpoint; otherwise the returned position is saved for the
                        // next iteration.
                        if (xml.GetAttribute("end") == "true")
                        {
                            SaveCheckpoint(new StldCheckpoint());
                            SaveBusinessDate(new StldBusinessDate());
                        }
                        else
                        {
                            SaveCheckpoint(new StldCheckpoint { Checkpoint = newCheckpoint });
                            SaveBusinessDate(new StldBusinessDate { BusinessDate = newBusinessDate });
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, such as a rethrown request error or malformed XML, is logged at
                    // debug level only and ends the pass; the finally block still rearms the
                    // timer.
                    Log.WriteDebug("Importing STLD", ex);
                }
                finally
                {
                    lock (_timerLock)
                    {
                        if (_timer != null)
                        {
                            // Skipped once OnStop has nulled the timer, so a pass still running
                            // during shutdown does not schedule another.
                            _timer.Change(Config.Interval.Value, TimeSpan.FromMilliseconds(-1));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get the dates based on requestDate and Current Date to verify if they are valid. 
        /// </summary>
        /// <param name="requestDate">Date to get the trx from wayRpc.</param>
        /// <returns>true if is a old date and false if it is not</returns>
        private static bool IsOldStldRequestDate(string requestDate)
        {
            DateTime streamDate;
            // Empty or unparseable dates are not old. A yyyyMMdd day two days before today is old;
            // yesterday and today are not, because the comparison is against midnight of
            // yesterday.
            return !string.IsNullOrWhiteSpace(requestDate)
                   && DateTime.TryParseExact(requestDate, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out streamDate)
                   && streamDate < DateTime.Today.AddDays(-1);
        }

        private void ResolveIncompleteNodes(XElement xml)
        {
            // Only Node elements holding a TRX_DayOpen event are considered; each yields its
            // day-open BusinessDate paired with the node id.
            xml.Elements("Node")
                .Where(node => (node.XPathSelectElement("Event[@Type='TRX_DayOpen']") != null))
                .Select(node =>
                        new
                        {
                            DayOpenDate = node.XPathSelectElement("Event[@Type='TRX_DayOpen']/TRX_DayOpen").GetAttribute("BusinessDate"),
                            NodeId = node.GetAttribute("id")
                        })
                .Each(node =>
                      {
                          // Asks the local store for one TRX_DayOpen record for this POS; if none
                          // comes back, or its date equals the new day open, no gap is filled.
                          var xmlString = StldDb.Query(new StldQueryInfo {EventType = "TRX_DayOpen", PosId = node.NodeId, ResultSize = 1});
                          var lastTrx = XElement.Parse(xmlString).XPathSelectElement("Node/Event/TRX_DayOpen");
                          var businessDate = lastTrx != null ? lastTrx.GetAttribute("BusinessDate") : null;

                          if (businessDate != null && businessDate != node.DayOpenDate)
                          {
                              // Fills each day from the stored day open up to, but not including,
                              // the new one: stored D and new D+3 request D, D+1 and D+2. A stored
                              // date later than the new one runs no iterations.
                              for (var date = DateTime.ParseExact(businessDate, "yyyyMMdd", CultureInfo.InvariantCulture);
                                   date < DateTime.ParseExact(node.DayOpenDate, "yyyyMMdd", CultureInfo.InvariantCulture);
                                   date = date.AddDays(1))
                              {
                                  var querystring = StldDb.Query(new StldQueryInfo { BusinessDate = date, PosId = node.NodeId, ResultSize = 1 });
                                  var trxEvent = XElement.Parse(querystring).XPathSelectElement("Node/Event");
                                  // The RegId of the event the local store returns for that day is
                                  // sent as recordId, and "0" is sent when it returns none.
                                  var lastRegId = trxEvent != null ? trxEvent.GetAttribute("RegId") : "0";
                                  var fillFaultNodeResponse = RequestWay(date.ToString("yyyyMMdd"), node.NodeId, recordId: lastRegId);

                                  // An empty fill request is skipped and is not retried later; a
                                  // failed one stops the pass.
                                  if (!string.IsNullOrWhiteSpace(fillFaultNodeResponse))
                                  {
                                      StldDb.Store(fillFaultNodeResponse);
                                  }
                              }
                          }
                      });
        }

        /// <summary>
        /// Submits a datarequest job with the nine-argument overload and blocks until the poller
        /// returns it, decoding the payload with the system default encoding. WebException and
        /// TimeoutException are logged and rethrown unchanged; a zero job id or any
        /// InvalidOperationException is logged and replaced with a plain Exception.
        /// </summary>
        private string RequestWay(string businessDay = "", string servicesList = "", string checkpoint = "", string pIIHandlingType = "", string iCypherKey = "", string pIIHandlingID = "", string recordId = "", string maxEvents = "")
        {
            string stldXml = null;
            try
            {
                var response = Rpc.DataRequest("STLD", businessDay, servicesList, checkpoint, pIIHandlingType, iCypherKey, pIIHandlingID, recordId, maxEvents);
                if (response.id == 0)
                {
                    throw new InvalidOperationException("STLD datarequest returned an invalid job id");
                }
                stldXml = System.Text.Encoding.Default.GetString(Waitable.WaitForCompletation(response.id).payload);
            }
            catch (System.Net.WebException wex)
            {
                Log.WriteDebug("Error on xmlrpc data request. {0}. Xmlrpc url: {1}".Fmt(wex.Message, Rpc.Url));
                throw;
            }
            catch (TimeoutException tex)
            {
                Log.WriteDebug("Timeout on job. {0}. Xmlrpc url: {1}".Fmt(tex.Message, Rpc.Url));
                throw;
            }
            catch (InvalidOperationException ioex)
            {
                Log.WriteDebug("Invalid job. {0}. Xmlrpc url: {1}".Fmt(ioex.Message, Rpc.Url));
                throw new Exception("STLD datarequest returned an invalid job id");
            }

            return stldXml;
        }

        /// <summary>
        /// Checkpoint and business date live under the fixed keys "Checkpoint" and "BusinessDate",
        /// and each getter and saver opens its own session, so the two records are written
        /// separately.
        /// </summary>
        private string GetLastCheckpoint()
        {
            string lastCheckpoint;
            using (var session = Persistence.OpenSession())
            {
                var checkpoint = session.Load<StldCheckpoint>("Checkpoint");
                lastCheckpoint = checkpoint == null ? "" : checkpoint.Checkpoint;
            }

            return lastCheckpoint;
        }

        private void SaveCheckpoint(StldCheckpoint checkpoint)
        {
            using (var session = Persistence.OpenSession())
            {
                session.Store(checkpoint, "Checkpoint");
                session.SaveChanges();
            }
        }

        private string GetLastBusinessDate()
        {
            string lastBusinessDate;
            using (var session = Persistence.OpenSession())
            {
                var checkpoint = session.Load<StldBusinessDate>("BusinessDate");
                lastBusinessDate = checkpoint == null ? "" : checkpoint.BusinessDate;
            }

            return lastBusinessDate;
        }

        private void SaveBusinessDate(StldBusinessDate businessDate)
        {
            using (var session = Persistence.OpenSession())
            {
                session.Store(businessDate, "BusinessDate");
                session.SaveChanges();
            }
        }
    }

    /// <summary>
    /// Saving a new instance with a null value resets the position; ImportStld reads that null as
    /// an empty string.
    /// </summary>
    internal class StldCheckpoint
    {
        public string Checkpoint { get; set; }
    }

    internal class StldBusinessDate
    {
        public string BusinessDate { get; set; }
    }

}
