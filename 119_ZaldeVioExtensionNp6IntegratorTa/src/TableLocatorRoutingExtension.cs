/*
 * Hooks table locator routing into the Np6 integrator. On start it enables TalvoNo, listens for
 * refresh requests, loads the routing plugin and pushes table locator settings into the
 * configuration manager. Routing hook calls are delegated to the imported ITableLocatorRouting,
 * and before-route results are serialized to legacy XML. Refresh requests arriving on the message
 * hub are forwarded to production as RefreshOrder commands. OnStarting must run first, since it
 * stores the plugin instance that the configuration properties, messaging and settings reads all
 * use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using ZaldeVio.Contracts.TalvoNo;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.TalvoNo.Messages;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Np6Messaging;
using ZaldeVio.Framework.Utils;

namespace ZaldeVio.Extension.Np6Integrator.TableLocatorRouting
{
    [Export(typeof(INp6IntegratorExtension))]
    [Export(typeof(IRoutingExtension))]
    [RequirePlugin("TableLocatorRouting")]
    public class TableLocatorRoutingExtension : IRoutingExtension, INp6IntegratorExtension
    {
        /// <summary>
        /// Set only when OnStarting decides to activate the extension; exposed through IsRunning.
        /// </summary>
        private bool _isRunning;
        private INp6IntegratorPlugin _instance;

        /// <summary>
        /// Lazily cached flags: each is read from configuration once, on first use, and then reused
        /// for the life of the object.
        /// </summary>
        private bool? _isTableLocatorEnabled;
        private bool? _isSmartRoutingEnabled;

        [Import]
        public IMessageHub MessageHub { get; set; }

        [ImportMany]
        internal IEnumerable<IRoutingExtension> Extensions { get; set; }
        [Import]
        public ILogger Logger { get; set; }
        [Import]
        public IMicrokernel Microkernel { get; set; }
        [Import]
        public IConfigurationManager ConfigurationManager { get; set; }

        [Import]
        public ITableLocatorRouting TableLocatorRouting { get; set; }

        public string BeforeRoute(BeforeRouteHookRequest beforeRouteRequest)
        {
            var response = TableLocatorRouting.BeforeRoute(beforeRouteRequest);
            return BeforeRouteHookParser.Serialize(response);
        }

        /// <summary>
        /// The incoming message is not read; the result is the notification response code as text.
        /// </summary>
        public string ProductionReady(XElement zaldeVioMessage)
        {
            return TableLocatorRouting.ProcessNotification().ResponseCode.ToString();
        }

        public bool IsRunning => _isRunning;
        public int Priority { get; set; }
 

        public void OnStarting(INp6IntegratorPlugin instance)
        {
            Priority = 1;
            _instance = instance;

            // Runs only when smart routing is off and table locator is on; otherwise nothing is
            // subscribed or loaded and IsRunning stays false.
            if (!IsSmartRoutingEnabled && IsTableLocatorEnabled)
            {
                _isRunning = true;
                SetTalvoNoSection();
                SubscribeMessageHubEvents();

                Logger.WriteDebug("[Table Locator Routing] Adding plugin on topology");
                // Loads the routing plugin once on the topology and waits for its creation before
                // the configuration below is written.
                Microkernel.AddPluginOnTopology(pluginName: "ZaldeVio.Plugin.TableLocatorRouting.dll", nodeName: null, waitPluginCreation: true, loadSingleInstance: true);
                Logger.WriteDebug("[Table Locator Routing] Reading routing configuration.");
                ReadTableLocatorConfiguration();
            }
            else
            {
                Logger.WriteDebug("[TableLocator Routing] The plugin does not load because either Smartrouting is enabled or TableLocator is disabled.");
            }
        }

        private void SubscribeMessageHubEvents()
        {
            MessageHub.Subscribe<RefreshOrderMessage>("RefreshProductionOrder", SendRefreshOrder);
        }

        private void SetTalvoNoSection()
        {
            // Sets TalvoNo isEnabled store-wide through the first service GetServices returns for
            // "QUE"; if there is none, null is passed as the service.
            var service = _instance.GetServices("QUE").FirstOrDefault();
            _instance.SetStoreWideConfigurationParam(service, "Store.wide", "TalvoNo", "isEnabled", "true");
        }

        public void OnStopping(INp6IntegratorPlugin instance)
        {
            // Not Implemented for TableLocatorRoutingExtension
        }

        public void OnReloading(INp6IntegratorPlugin instance)
        {
            // Not Implemented for TableLocatorRoutingExtension
        }

        /// <summary>
        /// Both OrderKey and StoreArea are required. If either is blank, an information entry (log
        /// id 33) records both values and nothing is sent.
        /// </summary>
        private void SendRefreshOrder(RefreshOrderMessage message)
        {
            if (string.IsNullOrWhiteSpace(message.OrderKey) ||
               string.IsNullOrWhiteSpace(message.StoreArea))
            {
                Logger.Write(Logs.MissingParametersInSendRefreshOrder, new object[] { message.OrderKey, message.StoreArea });

                return;
            }

            SendMessageToProduction(message.OrderKey, message.StoreArea, RoutingCommand.RefreshOrder);
        }

        /// <summary>
        /// Sends the command to the destination queue with the parameter as ASCII bytes, retrying
        /// while no reply comes back. The check count++ &lt; 3 allows at most three calls: count
        /// values 0, 1 and 2 pass, and 3 stops the loop. Exceptions are caught and logged, so
        /// callers never see a failure.
        /// </summary>
        private void SendMessageToProduction(string parameter, string destinationQueue, RoutingCommand command)
        {
            try
            {
                var count = 0;
                NpMessage response = null;
                while (response == null && count++ < 3)
                    response = _instance.Messaging.SendReceive((short)command, _instance.ResourceName, destinationQueue,
                        Encoding.ASCII.GetBytes(parameter), null);

                if (response == null)
                    Logger.WriteDebug("Error sending command {0}, message [{1}]".Fmt(command, parameter));
            }
            catch (Exception ex)
            {
                Logger.WriteDebug("Exception on SendMessageToProduction [" + ex.Message + "]");
            }
        }

        public bool IsTableLocatorEnabled
        {
            get
            {
                if (!_isTableLocatorEnabled.HasValue)
                {
                    // Only the exact lowercase text "true" counts as enabled; the default passed
                    // in is "false".
                    _isTableLocatorEnabled = _instance.GetConfigurationParam("Store.wide", "TableLocator", "isEnabled", "false")
                                                      .Equals("true");
                }

                return _isTableLocatorEnabled.Value;
            }
        }

        public bool IsSmartRoutingEnabled
        {
            get
            {
                if (!_isSmartRoutingEnabled.HasValue)
                {
                    // Same lazy, case-sensitive read as IsTableLocatorEnabled, taken from the
                    // SmartRouting enableSmartRouting setting.
                    _isSmartRoutingEnabled = _instance.GetConfigurationParam("Store.wide", "SmartRouting", "enableSmartRouting", "false")
                                                      .Equals("true");
                }
                
                return _isSmartRoutingEnabled.Value;
            }
        }
        
        /// <summary>
        /// Copies store-wide table locator settings into the TableLocatorConfig subsection of the
        /// TableLocatorRouting section, then saves the whole section. A missing subsection is
        /// logged and the method returns without updating anything.
        /// </summary>
        public void ReadTableLocatorConfiguration()
        {
            var tableLocatorRoutingSection = ConfigurationManager.ReadSection("TableLocatorRouting");
            var tableLocatorConfigSection  = tableLocatorRoutingSection.SubSections.FirstOrDefault(m => m.Name == "TableLocatorConfig");

            if (tableLocatorConfigSection == null)
            {
                Logger.WriteDebug("[TableLocatorRouting] Subsection 'Table Locator Configuration' not found on Configuration Manager");
                return;
            }

            // IsEnabled receives the helper's full check (enabled, plus driver and endpoint
            // present), written with bool.ToString() as "True" or "False". Template and tracking
            // are read with the defaults passed here.
            var tableLocatorCanBeStarted       = TableLocatorConfigHelper.CheckIfTableLocatorCanBeStarted(_instance);
            var tableLocatorTemplate     = _instance.GetConfigurationParam("Store.wide", "TableLocator", "template", "[ORDERTYPE][TAG][-][TABLE]");
            var existingTrackingDevices  = _instance.GetConfigurationParam("Store.wide", "TableLocator", "LocatorDeviceAfterBumpTracking", "false");

            tableLocatorConfigSection.Parameters.SetValue("IsEnabled", tableLocatorCanBeStarted.ToString(), Logger);
            tableLocatorConfigSection.Parameters.SetValue("Template", tableLocatorTemplate, Logger);
            tableLocatorConfigSection.Parameters.SetValue("LocatorDeviceAfterBumpTracking", existingTrackingDevices, Logger);
            ConfigurationManager.UpdateSection(tableLocatorRoutingSection, false, true, true);
        }
    }
}
