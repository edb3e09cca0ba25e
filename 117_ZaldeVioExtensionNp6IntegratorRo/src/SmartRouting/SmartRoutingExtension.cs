/*
 * Turns smart routing on when the store-wide enableSmartRouting setting is "true" and a
 * start-on-load queue with node type SmartRoutingArea exists. It then adds the smart routing and
 * orders database plugins to the topology and hands that queue to the smart routing configuration.
 * The BeforeRoute and ProductionReady hook calls go to the imported ISmartRouting service, and its
 * responses come back as strings. Message hub events are forwarded as commands: refresh-order
 * requests go to the order's store area queue, and alert cell messages go to the communication
 * queue found at start-up. OnStarting must run first, because the other members read the instance,
 * queue names and cached flag it sets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.TalvoNo.Messages;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Extension.Np6Integrator.Routing.Parsers;
using ZaldeVio.Extension.Np6Integrator.Routing.SmartRouting.Configs;
using ZaldeVio.Extension.Np6Integrator.Routing.SmartRouting.Enums;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Np6Messaging;

namespace ZaldeVio.Extension.Np6Integrator.Routing.SmartRouting
{
    [Export(typeof(INp6IntegratorExtension))]
    [Export(typeof(IRoutingExtension))]
    [RequirePlugin("SmartRouting")]
    public class SmartRoutingExtension : IRoutingExtension, INp6IntegratorExtension
    {
        /// <summary>
        /// Command code sent with each alert cell notification in SendLanrarelAlertCell.
        /// </summary>
        private const short LanrarelAlertCommand = 10036;

        private INp6IntegratorPlugin _instance;
        /// <summary>
        /// Set to true only in OnStarting, when both the setting and the queue lookup succeed;
        /// RoutingExtension hands calls only to extensions reporting true.
        /// </summary>
        private bool _isRunning;
        public bool IsRunning
        {
            get { return _isRunning; }
        }

        /// <summary>
        /// When RoutingExtension picks among the running routing extensions, the lowest value wins;
        /// OnStarting sets this to 1.
        /// </summary>
        public int Priority { get; set; }

        [Import]
        public IMicrokernel Microkernel { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import] 
        public ISmartRouting SmartRouting { get; set; }

        [Import]
        public ISmartRoutingConfig SmartRoutingConfig { get; set; }

        /// <summary>
        /// Null means the setting has not been read yet; OnStarting clears it so that each start
        /// reads the setting again.
        /// </summary>
        private bool? _isEnabled;
        public bool IsEnabled
        {
            get
            {
                if (!_isEnabled.HasValue)
                {
                    // The comparison is case-sensitive, so only the exact value "true" enables
                    // smart routing; a missing parameter falls back to "false". This reads
                    // _instance, so it must not run before OnStarting has assigned it.
                    _isEnabled = _instance.GetConfigurationParam("Store.wide", "SmartRouting", "enableSmartRouting", "false").Equals("true");
                }
                return _isEnabled.Value;
            }
        }

        /// <summary>
        /// Queue whose node type is SmartRoutingArea, set by GetSmartRoutingQueue.
        /// </summary>
        private string _smartRoutingQueue;
        /// <summary>
        /// Start-on-load queue with "Area" in its class name; alert cell notifications are sent to
        /// it.
        /// </summary>
        private string _smartRoutingCommunicationQueue;

        public string BeforeRoute(BeforeRouteHookRequest beforeRouteHookRequest)
        {
            // The serialized response goes back to RoutingExtension, which returns it as the
            // command response.
            var beforeRouteHookResponse = SmartRouting.BeforeRoute(beforeRouteHookRequest);
            return BeforeRouteHookParser.Serialize(beforeRouteHookResponse);
        }

        public string ProductionReady(XElement zaldeVioMessage)
        {
            // The incoming message is not read; the result comes only from notification processing
            // and is returned as the numeric response code in text form.
            var request = SmartRouting.ProcessNotification();

            return request.ResponseCode.ToString();
        }

        public void OnStarting(INp6IntegratorPlugin instance)
        {
            // Every field is reset first, so a restart reads its configuration again and does not
            // keep queue names or flags from the previous run.
            _smartRoutingQueue = null;
            _isRunning = false;
            _isEnabled = null;
            _smartRoutingCommunicationQueue = null;
            Priority = 1;

            _instance = instance;
            // IsEnabled is checked first, so the queue scan runs only when the setting is on.
            if (IsEnabled && (GetSmartRoutingQueue()))
            {
                _isRunning = true;
                // These steps use _smartRoutingQueue, so they run only after GetSmartRoutingQueue
                // has set it.
                SetTalvoNoSection();
                SubscribeMessageHubEvents();

                Logger.WriteDebug("[Smart Routing] Adding plugin on topology");
                Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.SmartRouting.dll", null, true, true);
                Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.OrdersDb.dll", null, true, true);

                // The configuration receives the queue name before Merge runs.
                SmartRoutingConfig.OnStart(_instance, _smartRoutingQueue);
                SmartRoutingConfig.Merge();
                _instance.DisableService(_smartRoutingQueue);
            }
            // This is logged whether or not smart routing started, using the cached IsEnabled
            // value.
            Logger.WriteDebug("[Smart Routing] OnStarting: IsEnabled:" +IsEnabled);
        }

        public void OnStopping(INp6IntegratorPlugin instance)
        {
        }

        #region Private Methods
        /// <summary>
        /// Scans every QUE service whose startonload is "true". The first one whose QueueService
        /// nodeType is SmartRoutingArea becomes the smart routing queue and is disabled; later
        /// matches are ignored. Any other such queue whose class name contains "Area", in any case,
        /// is stored as the communication queue, so when there are several, the last one scanned
        /// wins. Returns false and logs SmartRoutingAreaQueueNotFound when no SmartRoutingArea
        /// queue exists.
        /// </summary>
        private bool GetSmartRoutingQueue()
        {
            var allQueues = _instance.GetServices("QUE");
            foreach (var queue in allQueues)
            {
                if (_instance.GetServiceAttributes(queue, @"startonload", @"false").Equals(@"true"))
                {
                    if (_instance.GetServiceConfigurationParam(queue, "QueueService", "nodeType", string.Empty).Equals("SmartRoutingArea"))
                    {
                        if (string.IsNullOrWhiteSpace(_smartRoutingQueue))
                        {
                            _smartRoutingQueue = queue;
                            _instance.DisableService(queue);
                            Logger.WriteDebug("[Smart Routing] OnStarting: _smartRoutingQueue:[" + _smartRoutingQueue + "]");
                        }
                    }
                    else
                    {
                        if (_instance.GetServiceAttributes(queue, "classname", "").IndexOf("Area", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        {
                            _smartRoutingCommunicationQueue = queue;
                        }
                    }
                }
            }
            if (string.IsNullOrWhiteSpace(_smartRoutingQueue))
            {
                Logger.Write(Logs.SmartRoutingAreaQueueNotFound);
                return false;
            }
            return true;
        }

        private void SetTalvoNoSection()
        {
            // Writes isEnabled "true" into the Store.wide TalvoNo section for the smart routing
            // queue.
            _instance.SetStoreWideConfigurationParam(_smartRoutingQueue, "Store.wide", "TalvoNo", "isEnabled", "true");
        }

        private void SubscribeMessageHubEvents()
        {
            // Registers the two forwarding handlers below; this is called only after smart routing
            // has started.
            MessageHub.Subscribe<RefreshOrderMessage>("RefreshProductionOrder", SendRefreshOrder);
            MessageHub.Subscribe<LanrarelAlertCellMessage>("LanrarelAlertCellMessage", SendLanrarelAlertCell);
        }

        /// <summary>
        /// Null string fields become empty attributes so that the XAttribute constructor does not
        /// throw; an empty order list gives an empty LANRARELAlertInformation element.
        /// </summary>
        private string FormatLanrarelAlertResponse(IEnumerable<LanrarelOrder> orders)
        {
            return new XElement("LANRARELAlertInformation",
                orders.Select(order => new XElement("LANRARELOrder", 
                                                    new XAttribute("PosSource", order.PosSource ?? string.Empty),
                                                    new XAttribute("Major", order.Major ?? string.Empty),
                                                    new XAttribute("RecallerSource", order.RecalledSource ?? string.Empty),
                                                    new XAttribute("TrackSaleStatus", order.TrackSaleStatus),
                                                    new XAttribute("pod", order.Pod),
                                                    new XAttribute("remPod", order.RemPod)))
                                                    ).ToString();
        }

        private void SendLanrarelAlertCell(LanrarelAlertCellMessage message)
        {
            string payload = FormatLanrarelAlertResponse(message.LanrarelOrders);
            // The payload is encoded twice: the XML's UTF-8 bytes are Base64-encoded, and that
            // Base64 text is then sent as UTF-8 bytes.
            byte[] notificationPayload = Encoding.UTF8.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes(payload)));

            // Makes up to three attempts. A send that does not throw breaks out before the pause.
            // Each failure is logged with its zero-based attempt index and followed by a
            // one-second sleep, including after the third failure.
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    // The encoded payload goes in the last argument, with null in the slot that
                    // SendMessageToProduction uses for its parameter.
                    _instance.Messaging.SendReceive(LanrarelAlertCommand, _instance.ResourceName, _smartRoutingCommunicationQueue, null, notificationPayload);
                    break;
                }                
                catch(Exception exception)
                {
                    Logger.WriteDebug("Exception on SendLanrarelAlertCell [" + exception.Message + "] destination: {0} (retry: {1})".Fmt(_smartRoutingCommunicationQueue, i));
                }
                Thread.Sleep(1000);
            }
        }

        private void SendRefreshOrder(RefreshOrderMessage message)
        {
            // Both the order key and the store area are required; if either is blank or
            // whitespace, both values are logged and the message is dropped.
            if (string.IsNullOrWhiteSpace(message.OrderKey) || string.IsNullOrWhiteSpace(message.StoreArea))
            {
                Logger.Write(Logs.MissingParametersInSendRefreshOrder, new object[] { message.OrderKey, message.StoreArea });
                return;
            }

            // The store area names the destination queue.
            SendMessageToProduction(message.OrderKey, message.StoreArea, SmartRoutingCommand.RefreshOrder);
        }

        /// <summary>
        /// Sends the command with the parameter as ASCII bytes to destinationQueue, retrying while
        /// the reply is null.
        /// </summary>
        private void SendMessageToProduction(string parameter, string destinationQueue, SmartRoutingCommand command)
        {
            try
            {
                var attemptsCount = 0;
                NpMessage response = null;

                // The post-increment gives three tries: attemptsCount is compared as 0, 1 and 2,
                // and the loop stops at 3. A thrown exception is not retried; it leaves the loop
                // and is only logged below.
                while (response == null && attemptsCount++ < 3)
                {
                    response = _instance.Messaging.SendReceive((short)command, _instance.ResourceName,
                        destinationQueue, Encoding.ASCII.GetBytes(parameter), null);
                }

                // Reached only when all three replies were null.
                if (response == null)
                    Logger.WriteDebug("Error sending command {0}, message [{1}]".Fmt(command, parameter));
            }
            catch (Exception exception)
            {
                Logger.WriteDebug("Exception on SendMessageToProduction [" + exception.Message + "]");
            }
        }
        #endregion

        public void OnReloading(INp6IntegratorPlugin instance)
        {
        }
    }
}
