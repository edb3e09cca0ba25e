/*
 * Configures the Workflows plugin on service nodes when the integrator plugin starts. It collects
 * the WAY and POS service identifiers whose "startonload" attribute parses as true and drops
 * duplicates. Unless the store-wide deployment mode is ServerCentric, failover is disabled on each
 * of these nodes first. Each node then gets the plugin assembly added to its topology, its
 * WorkflowHttpServer port and prefix set, and its Workflows configuration section rewritten with
 * the same values. OnStarting stores the integrator instance before anything else, because the
 * service lookups and parameter writes go through it. Nothing is configured when no service
 * qualifies.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Extension.Np6Integrator.Workflows
{
    [RequirePlugin(PluginShortName)]
    [Export(typeof(INp6IntegratorExtension))]
    public class WorkflowsNp6IntegratorExtension : Np6IntegratorExtensionBase
    {
        /// <summary>
        /// Used both by the RequirePlugin attribute and as the bracketed prefix in debug log lines.
        /// </summary>
        private const string PluginShortName = "Workflows";
        private const string PluginAssemblyName = "ZaldeVio.Plugin.Workflows.dll";
        private const string ConfigurationSectionName = "Workflows";
        private const string SectionOperationMode = "OperationMode";
        private const string ConfigurationStoreWide = "Store.wide";
        private const string ParamDeploymentMode = "DeploymentMode";

        private enum DeploymentMode
        {
            Distributed,
            ServerCentric
        };

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public ZaldeVio.Framework.InternalServices.IMicrokernel Microkernel { get; set; }

        [Import]
        public ZaldeVio.Framework.InternalServices.ISystemProperties SystemProperties { get; set; }

        [Import]
        public ZaldeVio.Framework.Configuration.IConfigurationManager ConfigurationManager { get; set; }

        private INp6IntegratorPlugin Integrator { get; set; }

        private string WorkflowHttpPort
        {
            // Passes "8123" as the default for the system HttpPort property.
            get { return SystemProperties.Get(DefaultSystemProperties.HttpPort, "8123"); }
        }

        public WorkflowsNp6IntegratorExtension()
        {
            // Gives Logger a value before composition fills the import.
            Logger = EmptyLogger.Instance;
        }

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            Integrator = instance;

            // Materialised once so the service lookups and attribute checks are not repeated by
            // each of the later passes.
            var instances = GetInstances().ToList();

            if (instances.Count > 0)
            {
                // A missing parameter reads as "Distributed" and the match ignores case, so
                // failover is disabled unless the mode is explicitly ServerCentric;
                // "servercentric" also skips it.
                if (!instance.GetConfigurationParam(ConfigurationStoreWide, SectionOperationMode, ParamDeploymentMode, DeploymentMode.Distributed.ToString()).Equals(DeploymentMode.ServerCentric.ToString(), System.StringComparison.InvariantCultureIgnoreCase))
                    instances.Each(DisableFailoverForNode);

                // Each pass finishes for every node before the next pass begins.
                instances.Each(AddPluginOnTopology);
                instances.Each(SetHttpServerConfiguration);
                instances.Each(ConfigurePlugin);
            }            
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {
        }

        private IEnumerable<string> GetPosServices()
        {
            return Integrator.GetServices("POS");
        }

        private IEnumerable<string> GetWayServices()
        {
            return Integrator.GetServices("WAY");
        }

        private IEnumerable<string> GetInstances()
        {
            var services = new List<string>();

            var posServices = GetPosServices();
            var wayServices = GetWayServices();

            // WAY identifiers come before POS ones, and Distinct keeps the first occurrence, so a
            // service listed under both types is configured only once.
            return services.Concat(wayServices).Concat(posServices).Where(IsStartOnLoad).Distinct();
        }

        private void DisableFailoverForNode(string serviceIdentifier)
        {
            Logger.WriteDebug("[{0}] Disabling failover for node '{1}'".Fmt(PluginShortName, serviceIdentifier));
            Microkernel.DisableFailoverForNode(serviceIdentifier);
        }

        private void AddPluginOnTopology(string serviceIdentifier)
        {
            Logger.WriteDebug("[{0}] Adding plugin on topology on node '{1}'".Fmt(PluginShortName, serviceIdentifier));
            Microkernel.AddPluginOnTopology(PluginAssemblyName, serviceIdentifier, true, new PluginTopologyOptions(false, true, false)
            {
                ShouldRunWhenDemoted = false,
                LoadSingleInstance = true
            });
        }

        private bool IsStartOnLoad(string serviceIdentifier)
        {
            bool startonload;
            // A missing attribute defaults to "false", and a value that does not parse as a
            // boolean, such as "yes", also counts as false.
            return bool.TryParse(Integrator.GetServiceAttributes(serviceIdentifier, "startonload", "false"), out startonload) && startonload;
        }

        private void SetHttpServerConfiguration(string service)
        {
            Integrator.SetConfigurationParam(service, "WorkflowHttpServer", "port", WorkflowHttpPort);
            Integrator.SetConfigurationParam(service, "WorkflowHttpServer", "prefix", GetUniqueHttpPrefix(service));
        }

        /// <summary>
        /// Returns the name unchanged unless it equals the system HttpPrefix property. For example,
        /// a node "POS1" matching that property gets "np61WorkflowsPOS1", so the workflow prefix
        /// differs from the host's own.
        /// </summary>
        private string GetUniqueHttpPrefix(string httpPrefix)
        {
            if (SystemProperties.Get(DefaultSystemProperties.HttpPrefix, null) == httpPrefix)
                return string.Format("{0}{1}", "np61Workflows", httpPrefix);
            return httpPrefix;
        }

        private void ConfigurePlugin(string nodeName)
        {
            var section = ConfigurationManager.ReadNodeSection(ConfigurationSectionName, nodeName);
            // Nodes without a Workflows section are left untouched.
            if (section == null)
                return;

            // Only parameters already in the section are changed; missing ones are not added. The
            // values match those written by SetHttpServerConfiguration.
            var httpPort = section.Parameters.FirstOrDefault(p => p.Name == "WorkflowHttpPort");
            if (httpPort != null)
                httpPort.ValueString = WorkflowHttpPort;

            var httpPrefix = section.Parameters.FirstOrDefault(p => p.Name == "WorkflowHttpPrefix");
            if (httpPrefix != null)
                httpPrefix.ValueString = GetUniqueHttpPrefix(nodeName);

            // The section is written back once, after both edits.
            ConfigurationManager.UpdateNodeSection(section, nodeName, false, true, true);
        }
    }
}
