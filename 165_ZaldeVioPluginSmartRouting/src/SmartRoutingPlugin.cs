/*
 * Connects the host's routing hook, monitor queries and message topics to imported helpers, and
 * runs a periodic purge of old orders. OnLoad asks the repository to recreate orders, and OnStart
 * starts the helpers, signals a started event, creates a one-minute purge timer and subscribes to
 * hub topics. Every monitor query and setter that waits on the started event blocks until OnStart
 * has run. Purging runs both from the timer and from ProcessNotification. Product database change
 * messages from other instances are ignored, and a full local update may discard local protein
 * adjustments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.TalvoNo.Config;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Contracts.TalvoNo.Messages;
using ZaldeVio.Contracts.TalvoNo.Notification;
using ZaldeVio.Contracts.PosContracts;
using ZaldeVio.Contracts.PosContracts.Messages;
using ZaldeVio.Contracts.PosContracts.OrdersDb;
using ZaldeVio.Contracts.TableLocator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.SmartRouting.LanrarelAlertHandlers;
using ZaldeVio.Plugin.SmartRouting.LanrarelHandlers;
using ZaldeVio.Plugin.SmartRouting.Dump;
using ZaldeVio.Plugin.SmartRouting.Helpers;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Persistence;
using ZaldeVio.Plugin.SmartRouting.Scheduling;
using ZaldeVio.Plugin.SmartRouting.Wrappers;

namespace ZaldeVio.Plugin.SmartRouting
{
    [Export(typeof(ISmartRouting))]
    public class SmartRoutingPlugin : SmartRoutingBase
    {
        #region Imports

        /// <summary>
        /// Exported as Config, so parts that import Config, such as the routing processor, receive
        /// this instance rather than building their own.
        /// </summary>
        [Export(typeof(Config))]
        public Config Config = new Config();

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public IOrdersDb OrdersDb { get; set; }

        [Import]
        public IPersistence Persistence { get; set; }

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        [Import]
        public IProductsDbWrapper ProductsDbWrapper { get; set; }

        [Import]
        internal ISmartRoutingProcessor SmartRoutingProcessor { get; set; }

        [Import]
        public ILanrarelStartCommand LanrarelStartCommand { get; set; }

        [Import]
        public ILanrarelStopCommand LanrarelStopCommand { get; set; }

        [Import]
        public ILanrarelServeCommand LanrarelServeCommand { get; set; }

        [Import]
        public ILanrarelResetCommand LanrarelResetCommand { get; set; }

        [Import]
        internal IGalleDorConfigHelper GalleDorConfigHelper { get; set; }    

        [Import]
        public IMonitorRoutingHelper MonitorRoutingHelper { get; set; }

        [Import]
        public IOrderScheduler OrderScheduler { get; set; }

        [Import]
        public ISmartRoutingPersistence SmartRoutingPersistence { get; set; }

        [Import]
        public IModelRepository ModelRepository { get; set; }

        [Import]
        internal IScheduler Scheduler { get; set; }

        [Import]
        public ILanrarelAlertManager LanrarelAlertManager { get; set; }

        [Import]
        public ITableLocatorHelper TableLocatorHelper { get; set; }

        public override IEnumerable<LogDescriptor> LogTable
        {
            get { return Logs.Table; }
        }

        #endregion

        /// <summary>
        /// Starts unsignaled and is set only in OnStart; nothing here resets it. Callers that wait
        /// on it before start block, and later callers pass straight through.
        /// </summary>
        private readonly ManualResetEvent _isStarted = new ManualResetEvent(false);

        /// <summary>
        /// Created in OnStart, then disposed and cleared in OnStop.
        /// </summary>
        private ITimer _purgeTimer;

        #region ISmartRouting

        public override void OnLoad()
        {
            ModelRepository.ReCreateOrdersOnRestart();
        }

        public override void OnStart()
        {
            // Each monitor entry is logged with its side, clamshell flag and cell count, all read
            // through Value.
            foreach (var lanrarelMonitorConfig in Config.DraviDexConfig)
            {
                Logger.WriteDebug(
                    "[Smart Routing] DraviDex Side:[{0}] MonitorIsInClamshellMode[{1}] TotalCellNum[{2}]".Fmt(
                        lanrarelMonitorConfig.Side.Value, 
                        lanrarelMonitorConfig.IsClamshellMode.Value, 
                        lanrarelMonitorConfig.CellCount.Value));
            }
            // The helpers start before the started event is set, so a caller released from WaitOne
            // finds them already started.
            ProductsDbWrapper.OnStart();
            MonitorRoutingHelper.OnStart();
            GalleDorConfigHelper.OnStart();
            
            _isStarted.Set();

            var purgeInterval = TimeSpan.FromMinutes(1);
            // The due time and the period are both one minute, so the first purge runs a minute
            // after start and then every minute.
            _purgeTimer = Scheduler.CreateTimer("Purge old orders", OnPurgeTriggered, purgeInterval, purgeInterval);

            MessageHub.Subscribe<TableLocatorSendTableMessage>(
                "TableLocatorSendTableMessage", HandleTableLocatorSendTableMessage);

            // This topic is received as a raw JObject so the handler can read the @Metadata path
            // and the SequenceNumber, which are not typed fields.
            MessageHub.Subscribe<JObject>(ProductDbModifiedMessage.DefaultTopic, HandlePoductDbModifiedMessage);
            MessageHub.Subscribe<UpdateMonitorListMessage>("UpdateMonitorListMessage",
                HandleUpdateMonitorListMessage);
            MessageHub.Subscribe<RefreshPlatenStatusMessage>("RefreshPlatenStatusMessage",
                HandleUpdatePlatenStatusMessage);
        }

        public override void OnStop()
        {
            MonitorRoutingHelper.OnStop();

            // The null check lets OnStop run before OnStart, or twice, without disposing a timer
            // that is missing or already disposed.
            if (_purgeTimer != null)
            {
                _purgeTimer.Dispose();
                _purgeTimer = null;
            }
        }

        private void OnPurgeTriggered()
        {
            // Counts back from the current UTC time. With TimeToKeepOrders set to 2 hours and a
            // run at 12:00 UTC, orders older than 10:00 are purged.
            var cutoffDate = DateTime.UtcNow.Add(-Config.TimeToKeepOrders.Value);

            var purgedOrders = ModelRepository.PurgeOrdersOlderThan(cutoffDate);

            // Alerts are purged with the same cutoff, so they age out together with their orders.
            LanrarelAlertManager.PurgeOrdersOlderThan(cutoffDate);

            MonitorRoutingHelper.RemoveProteinsFromOrders(purgedOrders);
        }

        public override BeforeRouteHookResponse BeforeRoute(BeforeRouteHookRequest request)
        {
            return SmartRoutingProcessor.BeforeRoute(request);
        }

        public override void SetLanrarelMonitorConfig(ChangedFoodSafetyConfig config, string side)
        {
            // Writes to platen key 1 only, the same key that GetLanrarelMonitorConfig reads.
            GalleDorConfigHelper.SetChangedFoodSafetyOfPlaten(config, side, 1);
        }

        public override void SetChangedFoodSafetyByMonitor(ChangedFoodSafetyConfig config, string side, int platenKey)
        {
            GalleDorConfigHelper.SetChangedFoodSafetyOfPlaten(config, side, platenKey);
        }

        public override void ProcessDraviDexCommand(DraviDexCommandMessage message, string monitorSide)
        {
            // Each command has its own check, so exactly one handler runs for Start, Stop, Serve
            // or Reset. Any other command is ignored.
            if (message.Command == DraviDexCommand.Start)
            {
                LanrarelStartCommand.Handle(message);                
            }
            if (message.Command == DraviDexCommand.Stop)
            {
                LanrarelStopCommand.Handle(message);
            }
            if (message.Command == DraviDexCommand.Serve)
            {
                LanrarelServeCommand.Handle(message);
            }
            if (message.Command == DraviDexCommand.Reset)
            {
                LanrarelResetCommand.Handle(message);
            }
        }

        public override IEnumerable<SegmentConfig> GetLanrarelMonitorSegmentConfig(string side)
        {
            // Blocks until OnStart has started the helpers this call depends on.
            _isStarted.WaitOne();
            return MonitorRoutingHelper.GetLanrarelMonitorSegmentConfig(side);
        }

        public override IEnumerable<ProteinConfig> GetLanrarelMonitorConfig(string side)
        {
            _isStarted.WaitOne();
            // Like SetLanrarelMonitorConfig, this always reads platen key 1.
            return GalleDorConfigHelper.GetLanrarelMonitorConfig(side, 1);
        }

        public override IEnumerable<ProteinConfig> GetLanrarelMonitorProteinConfig(string side, int platenKey)
        {
            _isStarted.WaitOne();
            return GalleDorConfigHelper.GetLanrarelMonitorConfig(side, platenKey);
        }

        public override Dictionary<int, List<ProteinConfig>> GetAllProteinConfigsByMonitor(string side)
        {
            _isStarted.WaitOne();

            return GalleDorConfigHelper.GetAllProteinConfigsByMonitor(side);
        }

        public override IEnumerable<PlatenConfig> GetLanrarelMonitorPlatenConfig(string side)
        {
            _isStarted.WaitOne();
            return MonitorRoutingHelper.GetPlatenConfig(side);
        }

        public override void SetChangedFoodSafetiesByMonitor(Dictionary<int, ChangedFoodSafetyConfig> dict, string side)
        {
            _isStarted.WaitOne();
            GalleDorConfigHelper.SetChangedFoodSafetiesOfMonitor(dict, side);
        }

        public override void SetPlatenKeysOfPlacedProteins(Dictionary<string, int> proteinPlatenKeyDictionary)
        {
            _isStarted.WaitOne();
            MonitorRoutingHelper.SetPlatenKeysOfPlacedProteins(proteinPlatenKeyDictionary);
        }

        public override Dictionary<string, bool> GetProteinTypeAndMethodDictionary()
        {
            _isStarted.WaitOne();
            return GalleDorConfigHelper.GetProteinTypesAndMethods();
        }

        public override void ChangeProteinAssignmentOfPlaten(string side, int platenKey, bool isClamshellMode,
            List<string> newAssignment)
        {
            _isStarted.WaitOne();
            MonitorRoutingHelper.ChangeProteinAssignmentOfPlaten(side, platenKey, isClamshellMode, newAssignment);
        }

        public override NotificationResponse ProcessNotification()
        {
            // A notification runs the same purge as the timer, right away, before refreshing
            // scheduled orders and reloading alerts.
            OnPurgeTriggered();
            OrderScheduler.RefreshOrdersWithActiveSchedules();
            var notificationResponse = new NotificationResponse();
            // The response is always Success. A failure in any of the calls above surfaces as an
            // exception instead of a response code.
            notificationResponse.ResponseCode = NotificationResponseCodeEnum.Success;

            LanrarelAlertManager.Reload();

            return notificationResponse;
        }

        #endregion

        #region Event Handlers

        internal void HandlePoductDbModifiedMessage(JObject productDbModifiedMessage)
        {
            var currentInstance = SystemProperties.Get(DefaultSystemProperties.InstanceName);

            JToken jmetadata = productDbModifiedMessage["@Metadata"];

            if (jmetadata != null)
            {
                var jpath = jmetadata["Path"] as JArray;

                if (jpath != null)
                {
                    // The first entry of the metadata path is taken as the sending instance. A
                    // message with no metadata or no path is treated as local.
                    string senderInstance = (string) jpath[0];

                    if (currentInstance != senderInstance)
                    {
                        Logger.WriteDebug(
                            "Ignoring ProductDbModifiedMessage from remote instance '{0}'".Fmt(senderInstance));
                        return;
                    }
                }
            }

            // Reached only for local messages. The products wrapper is told about the update
            // before the sequence number is checked.
            ProductsDbWrapper.OnProductsDbUpdated();

            var sequenceNumberToken = (JToken) productDbModifiedMessage["SequenceNumber"];
            bool isFullUpdate = false;

            // A sequence number with no dash counts as a full update. For example, "2" splits into
            // one part and counts as full, while "2-0" splits into two and does not. A missing
            // SequenceNumber is never treated as full.
            if (sequenceNumberToken != null)
            {
                // The sequence number might be something like '2' or '2-0'.
                isFullUpdate = (sequenceNumberToken.ToString().Split('-').Length == 1);
            }

            // Local adjustments are reset only when both conditions hold. An incremental update,
            // or a full one with the setting off, keeps them.
            if (isFullUpdate && Config.EnableDiscardLocalProteinAdjustments.Value)
            {
                //We discard the local protein adjustments when a full update comes through.
                GalleDorConfigHelper.ResetChanges();
            }
        }

        private void HandleTableLocatorSendTableMessage(TableLocatorSendTableMessage message)
        {
            TableLocatorHelper.SetTableIdAndRefreshOrders(message);
        }

        private void HandleUpdateMonitorListMessage(UpdateMonitorListMessage message)
        {
            MonitorRoutingHelper.UpdateMonitorList(message);
        }

        private void HandleUpdatePlatenStatusMessage(RefreshPlatenStatusMessage message)
        {
            MonitorRoutingHelper.RefreshPlatenStatus(message);
        }

        #endregion

    }
}
