using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Extension.Np6Integrator.HttpDrivers
{
    public class ZaldeVioDriverInfo
    {
        public string ServiceIdentifier { get; set; }
        public string AdaptorName { get; set; }
        public string PeripheralPlugin { get; set; }
        public string PeripheralType { get; set; }
        public string Driver { get; set; }
        public PeripheralPluginTopologyOptions Options { get; set; }
    }

    /// <summary>
    /// Class that configures NP# drivers in the POS topology during Np6Integrator startup phase.
    /// </summary>
    [Export(typeof(INp6IntegratorExtension))]
    [Np6MinimunVersionAttribute("23.20.0.0")]
    public class PeripheralsExtension : Np6IntegratorExtensionBase
    {
        private enum DeploymentMode { Distributed, ServerCentric };
        private const string DefaultZaldeVioDriver = "ZaldeVio.Driver.HttpDrivers.dll";
        private const string PluginShortName = "HttpDrivers";
        private const string ConfigurationStoreWide = "Store.wide";
        /// <summary>
        /// Set at the start of OnStarting and used by the helpers afterwards. Those helpers assume
        /// OnStarting has already run.
        /// </summary>
        private INp6IntegratorPlugin _instance;

        /// <summary>
        /// Maps adaptor type names to peripheral plugin assemblies, matched without regard to case.
        /// Both printer adaptor types share one plugin, so a single node can yield two entries with
        /// the same PeripheralType.
        /// </summary>
        private readonly Dictionary<string, string> _adaptorMap = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase)
        {
            { "npAdpCd", "ZaldeVio.Plugin.CashDrawer.dll" },
            { "npAdpLd", "ZaldeVio.Plugin.LineDisplay.dll" },
            { "npAdpPrn", "ZaldeVio.Plugin.Printer.dll" },
            { "npAdpRpr", "ZaldeVio.Plugin.Printer.dll" },
            { "npAdpMsr", "ZaldeVio.Plugin.CardReader.dll" },
            { "npAdpBumpBar", "ZaldeVio.Plugin.BumpBar.dll" },
            { "npAdpCashlessSharp", "ZaldeVio.Plugin.Cashless.dll" },
            { "npAdpScanner", "ZaldeVio.Plugin.Scanner.dll" }
        };

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IMicrokernel Microkernel { get; set; }

        /// <summary>
        /// Configures ZaldeVio drivers in POS topology.
        /// </summary>
        /// <param name="plugin"><see cref="INp6IntegratorPlugin"/> instance.</param>
        public override void OnStarting(INp6IntegratorPlugin plugin)
        {
            Logger.WriteDebug("Starting PeripheralsExtension.");

            _instance = plugin;
            var zaldeVioDrivers = GetZaldeVioDrivers(plugin);

            if (zaldeVioDrivers.Count > 0)
            {
                // A missing or empty DeploymentMode counts as Distributed, so failover is turned
                // off for those nodes too. Failover is disabled for every node before any plugin
                // is added to the topology.
                if (GetDeploymentMode() != DeploymentMode.ServerCentric)
                {
                    // A node with several NP# adaptors appears once per adaptor, so
                    // DisableFailoverForNode is called repeatedly for the same ServiceIdentifier.
                    zaldeVioDrivers.Each(DisableFailoverForNode);
                }

                zaldeVioDrivers.Each(ProcessZaldeVioDriver);
            }
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {
        }

        private void ProcessZaldeVioDriver(ZaldeVioDriverInfo driverInfo)
        {
            Logger.WriteDebug("Processing NP# driver - [ServiceIdentifier: {0}], [AdaptorName: {1}], [PeripheralPlugin: {2}], [PeripheralType: {3}], [Driver: {4}]".Fmt(driverInfo.ServiceIdentifier, driverInfo.AdaptorName, driverInfo.PeripheralPlugin, driverInfo.PeripheralType, driverInfo.Driver));

            Microkernel.AddPeripheralPluginOnTopology(driverInfo.PeripheralPlugin, driverInfo.Driver, driverInfo.PeripheralType, driverInfo.ServiceIdentifier, true, driverInfo.Options);
            // Points the adaptor at the NP# bridge driver and at its own node. This runs after the
            // plugin is registered, and the driver name read earlier is passed only to the
            // topology.
            _instance.SetAdaptorConfigurationParam(driverInfo.ServiceIdentifier, driverInfo.AdaptorName, "main", "drivername", "npDrvSharp.dll");
            _instance.SetAdaptorConfigurationParam(driverInfo.ServiceIdentifier, driverInfo.AdaptorName, "main", "nodename", driverInfo.ServiceIdentifier);

            // Runs once per adaptor, so a node with several adaptors builds and commits the same
            // section more than once.
            LoadHttpDriversConfiguration("HttpDriversConfig", driverInfo.ServiceIdentifier);
        }

        /// <summary>
        /// Get the NP# driver information for each configured adapter on topology.
        /// </summary>
        /// <param name="plugin"><see cref="INp6IntegratorPlugin"/> instance.</param>
        /// <returns>List of NP# driver information.</returns>
        private IList<ZaldeVioDriverInfo> GetZaldeVioDrivers(INp6IntegratorPlugin plugin)
        {
            // Keeps only services whose "startonload" attribute parses as true (missing means
            // true), then adaptors whose "isZaldeVio" parses as true (missing means false).
            // bool.Parse throws on any other text, which stops startup for all nodes. An adaptor
            // with no "adaptorname" is treated as "npAdpCd", and types not in _adaptorMap are
            // dropped. ToList evaluates everything once, so the options are built before any
            // topology change is made.
            return plugin.GetServices(null)
                         .Where(serviceIdentifier => bool.Parse(plugin.GetServiceAttributes(serviceIdentifier, "startonload", "true")))
                         .SelectMany(serviceIdentifier => plugin.GetServiceAdaptors(serviceIdentifier, new List<string>(), true), (serviceIdentifier, adaptorName) => new { serviceIdentifier, adaptorName })
                         .Where(p => bool.Parse(plugin.GetServiceAdaptorParam(p.serviceIdentifier, p.adaptorName, "main", "isZaldeVio", "false")))
                         .Select(p => new { p, adaptorType = plugin.GetServiceAdaptorParam(p.serviceIdentifier, p.adaptorName, "main", "adaptorname", "npAdpCd") })
                         .Where(p => _adaptorMap.ContainsKey(p.adaptorType))
                         .Select(p => new { p, driver = plugin.GetServiceAdaptorParam(p.p.serviceIdentifier, p.p.adaptorName, "main", "drivername", DefaultZaldeVioDriver) })
                         .Select(p => new ZaldeVioDriverInfo
                                     {
                                         ServiceIdentifier = p.p.p.serviceIdentifier,
                                         AdaptorName = p.p.p.adaptorName,
                                         PeripheralPlugin = _adaptorMap[p.p.adaptorType],
                                         PeripheralType = GetPeripheralType(_adaptorMap[p.p.adaptorType]),
                                         Driver = p.driver,
                                         Options = BuildZaldeVioDriverOptions(p.p.p.serviceIdentifier, p.p.p.adaptorName)
                                     }).ToList();
        }

        private static string GetPeripheralType(string pluginName)
        {
            // Takes the second-to-last dot segment of the plugin file name, so
            // "ZaldeVio.Plugin.CashDrawer.dll" gives "CashDrawer". Every value in _adaptorMap ends
            // in ".dll" and has at least two segments, so First() never runs on an empty sequence
            // here.
            return pluginName.Split('.').Reverse().Skip(1).First();
        }

        private PeripheralPluginTopologyOptions BuildZaldeVioDriverOptions(string serviceIdentifier, string adaptorName)
        {
            // An empty logical name is passed through unchanged when "logicalname" is not
            // configured.
            var logicalName = _instance.GetServiceAdaptorParam(serviceIdentifier, adaptorName, "main", "logicalname", string.Empty);

            var options = new PeripheralPluginTopologyOptions
                          {
                              ServiceLogicalName = logicalName,
                              LoadSingleInstance = true
                          };

            // Read the parameters from the adaptor configuration and send them to the drivers via topology.
            var configs = _instance.GetServiceAdaptor(serviceIdentifier, adaptorName, null, true);
            // With no "main" section, Parameters is left unset and the plugin receives only the
            // logical name and the single-instance flag.
            if (configs != null && configs.ContainsKey("main"))
            {
                options.Parameters = configs["main"];

                var configLog = string.Join("; ", options.Parameters.Select(p => string.Format("{0}={1}", p.Key, p.Value)));
                Logger.WriteDebug(string.Format("Reading parameters from configuration for adaptor {0}: {1}", adaptorName, configLog));
            }

            return options;
        }


        /// <summary>
        /// Maps configuration section parameters from HTTP Drivers configuration file.
        /// </summary>
        /// <param name="sectionName">Name of the configuration section</param>
        /// <param name="nodeName">Name of the POS node</param>
        private void LoadHttpDriversConfiguration(string sectionName, string nodeName)
        {
            var configSectionBuilder = _instance.CreateConfigurationSectionBuilder(sectionName, nodeName);

            // Copies the two timeout values from the store-wide HttpDrivers configuration into the
            // per-node section. Nothing reaches the node until Commit runs.
            configSectionBuilder.FromConfiguration(ConfigurationStoreWide, PluginShortName, MapHttpDriversParameters);
            configSectionBuilder.Commit();
        }

        /// <summary>
        /// This function will load the configurations from the Store.wide
        /// </summary>
        /// <param name="mapper">Section to be mapped, Section Mapper</param>
        private static void MapHttpDriversParameters(IConfigurationSectionMapper mapper)
        {
            // Source and target parameter names are identical, so the node section uses the same
            // keys as the store-wide configuration.
            mapper.MapParameter("DeviceAcknowledgmentTimeout", "DeviceAcknowledgmentTimeout");
            mapper.MapParameter("DeviceResponseTimeout", "DeviceResponseTimeout");
        }

        private DeploymentMode GetDeploymentMode()
        {
            var mode = _instance.GetConfigurationParam(ConfigurationStoreWide, "OperationMode", "DeploymentMode", string.Empty);
            // Enum.Parse ignores case but throws on a value that names neither mode, so an
            // unexpected setting stops startup.
            return string.IsNullOrEmpty(mode) ? DeploymentMode.Distributed : (DeploymentMode)Enum.Parse(typeof(DeploymentMode), mode, true);
        }

        private void DisableFailoverForNode(ZaldeVioDriverInfo driverInfo)
        {
            Logger.WriteDebug("[{0}] Disabling failover for node '{1}'".Fmt(PluginShortName, driverInfo.ServiceIdentifier));
            Microkernel.DisableFailoverForNode(driverInfo.ServiceIdentifier);
        }
    }
}
