/*
 * Lets the production node, rather than NP#, manage failover for a PST service of an Np6
 * integrator plugin, hooked to the plugin's start, reload and stop. On start it picks the first
 * PST service flagged startonload, writes the resource name and a publish-switch flag into its
 * configuration, and registers a command that promotes or demotes the failover service. When that
 * service has a used PST service, its isFailover parameter chooses a role. A primary answers info
 * requests, while a failover asks every second for the primary's instance name until one replies.
 * Stop tears down what start set up, and server-centric deployments also prepare and stop extra
 * services.
 */
namespace ZaldeVio.Plugin.Np6Integrator
{
    using System;
    using System.ComponentModel.Composition;
    using System.Diagnostics;
    using System.Linq;
    using System.Xml.Linq;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    using ZaldeVio.Contracts.PosContracts.Np6Integrator;
    using ZaldeVio.Framework;
    using ZaldeVio.Framework.InternalServices;
    using ZaldeVio.Framework.InternalServices.Failover;
    using ZaldeVio.Framework.InternalServices.PubSub;
    using ZaldeVio.Framework.Logging;
    using ZaldeVio.Plugin.Np6Integrator.ServerCentricServices;

    [Np6MinimunVersion("23.20.0.0")]
    [Export(typeof(INp6IntegratorExtension))]
    public class ProductionFailoverIntegratorExtension : Np6IntegratorExtensionBase
    {
        private const string NpsResourceEnvVar = "LocalNpsResourceName";
        private const string PstServiceType = "PST";
        private const string PublishProductionSwitchCommandsParam = "PublishProductionSwitchCommands";
        private const string ProductionSwitchedCommand = "ProductionSwitched";
        private const string SectionOperationMode = "OperationMode";
        private const string ConfigurationStoreWide = "Store.wide";
        private const string ParamDeploymentMode = "DeploymentMode";

        private static readonly XName PayloadElement = "Payload";
        /// <summary>
        /// Null or blank when no start-on-load PST service exists; OnStopping then skips all
        /// teardown.
        /// </summary>
        private string _pstService;
        private INp6IntegratorPlugin _instance;
        private bool _isFailover;
        /// <summary>
        /// Holds "PST" followed by the key of the first used service, so key "2" gives "PST2";
        /// blank means neither role was configured.
        /// </summary>
        private string _pstUsedService;
        /// <summary>
        /// Created only on the failover path, and OnStopping disposes it only when _isFailover is
        /// set.
        /// </summary>
        private ITimer _publishRequestPrimaryPstInfoMessageTimer;
        private RequestPrimaryPSTInfoMessage _requestMessage;
        private PrimaryPSTInfoMessage _infoMessage;

        /// <summary>
        /// These imports are filled by MEF composition, and every method below reads them without
        /// null checks.
        /// </summary>
        [Import]
        internal IFailoverService FailoverService { get; set; }

        [Import]
        internal ILogger Log { get; set; }

        [Import]
        internal ISystemProperties SystemProperties { get; set; }

        [Import]
        internal IMessageHub MessageHub { get; set; }

        [Import]
        internal IScheduler Scheduler { get; set; }

        [Import]
        internal IMicrokernel Microkernel { get; set; }

        [Import]
        internal IServerCentricServicesManager ServerCentricServicesManager { get; set; }

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            _instance = instance;
            // IsStartOnLoad reads _instance, so the assignment above must come first; when no
            // service qualifies this yields null.
            _pstService = instance.GetServices(PstServiceType).FirstOrDefault(IsStartOnLoad);
            if (string.IsNullOrWhiteSpace(_pstService))
            {
                Log.WriteDebug("PST service not found. Failover management will be done by NP#.");
                return;
            }

            Log.WriteDebug("Production will use resource named as {0}.".Fmt(instance.ResourceName));
            instance.SetConfigurationParam(_pstService, "zaldevio", NpsResourceEnvVar, instance.ResourceName);
            Log.WriteDebug("PST service with name {0} has been found. Failover management will be controlled by the production node.".Fmt(_pstService));

            // The flag is set both in this process's environment and in the PST service's own
            // configuration.
            Environment.SetEnvironmentVariable(PublishProductionSwitchCommandsParam, "true");
            instance.SetConfigurationParam(_pstService, "zaldevio", PublishProductionSwitchCommandsParam, "true");

            // Manual failover management is switched on only when NP# production is not in use.
            if (IsZaldeVioProductionInUse())
            {
                Log.WriteDebug("NP# Production is in use, failover management will be done by NP#.");
            }
            else
            {
                FailoverService.EnableManualManagement();
            }

            // Registered before the used-service check, so promote and demote commands are handled
            // even when no role is configured.
            instance.RegisterZaldeVioCommand(ProductionSwitchedCommand, new ZaldeVioCommand(ProductionSwitchedMsgCallback));

            var serviceList = _instance.GetUsedServices(_pstService, PstServiceType);

            if (serviceList != null && serviceList.Any())
            {
                // Only the first used service counts; its Key is appended to the type, e.g. "PST"
                // + "2".
                _pstUsedService = "{0}{1}".Fmt(PstServiceType, serviceList.FirstOrDefault().Key);
            }

            if (string.IsNullOrWhiteSpace(_pstUsedService))
            {
                return;
            }

            // A missing parameter defaults to "false"; text other than true or false makes
            // Convert.ToBoolean throw here.
            _isFailover = Convert.ToBoolean(instance.GetServiceConfigurationParam(_pstService, "main", "isFailover", "false"));

            if (_isFailover)
            {
                ConfigureAsFailover();
            }
            else
            {
                ConfigureAsPrimary();
            }

            // Reached only when a used service was found, because the early return above skips it,
            // whereas OnReloading prepares regardless.
            if (IsServerCentric())
            {
                ServerCentricServicesManager.Prepare(instance);
            }
        }

        public override void OnReloading(INp6IntegratorPlugin instance)
        {
            if (IsServerCentric())
            {
                ServerCentricServicesManager.Prepare(instance);
            }
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {
            if (string.IsNullOrWhiteSpace(_pstService))
            {
                return;
            }

            instance.UnregisterZaldeVioCommand(ProductionSwitchedCommand, new ZaldeVioCommand(ProductionSwitchedMsgCallback));

            if (string.IsNullOrWhiteSpace(_pstUsedService))
            {
                return;
            }

            // Picks the topic that matches whichever subscription ConfigureAsPrimary or
            // ConfigureAsFailover made.
            var topic = _isFailover ? PrimaryPSTInfoMessage.DefaultTopic : RequestPrimaryPSTInfoMessage.DefaultTopic;
            MessageHub.Unsubscribe(topic);
            if (_isFailover)
            {
                _publishRequestPrimaryPstInfoMessageTimer.Dispose();
            }

            if (IsServerCentric())
            {
                ServerCentricServicesManager.Stop();
            }
        }

        private bool IsServerCentric()
        {
            // Deployment mode is read store-wide, defaults to Distributed, and matches
            // ServerCentric without regard to case.
            return _instance.GetConfigurationParam(ConfigurationStoreWide, SectionOperationMode, ParamDeploymentMode, DeploymentMode.Distributed.ToString()).Equals(DeploymentMode.ServerCentric.ToString(), StringComparison.InvariantCultureIgnoreCase);
        }

        private void ConfigureAsPrimary()
        {
            const string RequesterPSTDescriptor = "RequesterPSTDescriptor";
            // Builds compact JSON such as {"RequesterPSTDescriptor":"PST2"}, which is passed as
            // the subscription's second argument next to the default topic.
            var responseTopic = new JObject
            {
                { RequesterPSTDescriptor, _pstUsedService }
            }.ToString(Formatting.None);

            _infoMessage = new PrimaryPSTInfoMessage
            {
                InstanceName = SystemProperties.Get(DefaultSystemProperties.InstanceName),
                PSTDescriptor = _pstService
            };

            // Each incoming request republishes the same prebuilt _infoMessage, which carries this
            // instance's name and PST service.
            MessageHub.Subscribe<RequestPrimaryPSTInfoMessage>(
                RequestPrimaryPSTInfoMessage.DefaultTopic,
                responseTopic,
                _ => PublishMasterPstInfo());

            // Also publishes once right away, without waiting for a request.
            PublishMasterPstInfo();
        }

        private void PublishMasterPstInfo()
        {
            MessageHub.PublishAsync(_infoMessage);
        }

        private void ConfigureAsFailover()
        {
            const string PSTDescriptorParam = "PSTDescriptor";

            // The filter is {"PSTDescriptor":"PST2"} for used service "PST2", matching the
            // descriptor a primary puts in its info message.
            var messageTopic = new JObject
            {
                { PSTDescriptorParam, _pstUsedService }
            }.ToString(Formatting.None);

            MessageHub.Subscribe<PrimaryPSTInfoMessage>(
                PrimaryPSTInfoMessage.DefaultTopic,
                messageTopic,
                c =>
                {
                    Log.WriteDebug("Registering current instance running service {0} as failover for {1} running service {2}".Fmt(_pstService, c.InstanceName, _pstUsedService));

                    // Registers the primary's instance name, then Change(-1, -1) stops the polling
                    // timer, so a single reply ends the requests.
                    FailoverService.RegisterMainInstance(c.InstanceName);
                    _publishRequestPrimaryPstInfoMessageTimer.Change(-1, -1);
                });

            _requestMessage = new RequestPrimaryPSTInfoMessage { RequesterPSTDescriptor = _pstService };

            // With a zero due time and a one-second period, the request goes out at once and then
            // every second until a primary answers.
            _publishRequestPrimaryPstInfoMessageTimer = Scheduler.CreateTimer(string.Empty, PublishRequestPrimaryPstInfoMessage, TimeSpan.Zero, TimeSpan.FromSeconds(1));
        }

        private void PublishRequestPrimaryPstInfoMessage()
        {
            MessageHub.PublishAsync(_requestMessage);
        }

        /// <summary>
        /// Parses the Payload child's text as a bool: "true" promotes, "false" demotes, and a
        /// missing or unparsable payload is ignored. Every path returns 0 with an empty response.
        /// </summary>
        private int ProductionSwitchedMsgCallback(XElement zaldeVioMessage, out string response)
        {
            Trace.Write(zaldeVioMessage);
            response = string.Empty;
            var element = zaldeVioMessage.Element(PayloadElement);

            if (element == null)
            {
                return 0;
            }

            bool value;
            if (!bool.TryParse(element.Value, out value))
            {
                return 0;
            }

            if (value)
            {
                Log.WriteDebug("Production Failover Promote command received");
                FailoverService.Promote();
            }
            else
            {
                Log.WriteDebug("Production Failover Demote command received");
                FailoverService.Demote();
            }

            return 0;
        }

        private bool IsStartOnLoad(string serviceIdentifier)
        {
            // The attribute defaults to "false", and text that does not parse as a bool also
            // counts as not start-on-load.
            bool useServie;
            if (bool.TryParse(_instance.GetServiceAttributes(serviceIdentifier, "startonload", "false"), out useServie))
            {
                return useServie;
            }

            return false;
        }

        private bool IsZaldeVioProductionInUse()
        {
            // NP# production counts as in use only when a plugin with ShortName "Production" is
            // installed and the store-wide isZaldeVioProduction flag is "True", in any case; an
            // absent flag counts as false.
            bool productionInstalled = Microkernel.GetInstalledPlugins().Select(c => c.ShortName).Contains("Production");
            bool productionEnabled = _instance.GetConfigurationParam(
                ConfigurationStoreWide,
                SectionOperationMode,
                "isZaldeVioProduction",
                string.Empty).Equals(bool.TrueString, StringComparison.InvariantCultureIgnoreCase);

            return productionInstalled && productionEnabled;
        }
    }
}
