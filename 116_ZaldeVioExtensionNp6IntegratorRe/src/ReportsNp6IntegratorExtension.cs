/*
 * At integrator start-up, the Reports plugin is placed on a set of service nodes. The set is the
 * POS, WAY, ALRIDEX and RPS services whose startonload attribute is true, plus any valid nodes
 * listed in the store-wide LoadReportNodesOnServer parameter, which is read only when a PST
 * service starts on load. Unless the store-wide DeploymentMode is ServerCentric, failover is
 * disabled on each node before the plugin is added. OnStarting stores the plugin instance in
 * Integrator, and every helper reads it, so OnStarting must run before them. Stopping and
 * reloading do nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

using ZaldeVio.Contracts.PosContracts.Np6Integrator;

using ZaldeVio.Framework;
using ZaldeVio.Framework.Extensions;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Extension.Np6Integrator.Reports {

    [Export(typeof(INp6IntegratorExtension))]
    [RequirePluginAttribute(ReportsNp6IntegratorExtension.ReportsShortName)]
    public class ReportsNp6IntegratorExtension : INp6IntegratorExtension {
        private const string ReportsShortName = "Reports";
        private const string ReportsAssemblyName = "ZaldeVio.Plugin.Reports.dll";
        private const string SectionOperationMode = "OperationMode";
        private const string ConfigurationStoreWide = "Store.wide";
        private const string ParamDeploymentMode = "DeploymentMode";
        private const string LoadReportNodesOnServer = "LoadReportNodesOnServer";

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IMicrokernel Microkernel { get; set; }

        private INp6IntegratorPlugin Integrator { get; set; }

        /// <summary>
        /// Starts with the empty logger so Logger is non-null until an import replaces it.
        /// </summary>
        public ReportsNp6IntegratorExtension() {
            Logger = EmptyLogger.Instance;
        }

        public void OnStarting(INp6IntegratorPlugin instance) {
            Integrator = instance;

            // GetInstances already filters and de-duplicates, but configured nodes are appended
            // unchecked for startonload, so Distinct runs again to drop a node found both ways,
            // e.g. a running POS0001 also listed in the parameter.
            List<string> instances = GetInstances().ToList();
            instances.AddRange(GetNodesToRunOnServer());
            instances = instances.Distinct().ToList();
            if (instances.Count > 0) {
                // A missing DeploymentMode falls back to Distributed, so failover is disabled by
                // default; only ServerCentric, compared case-insensitively, leaves failover as it
                // is.
                string deploymentMode = instance.GetConfigurationParam(ConfigurationStoreWide, SectionOperationMode, ParamDeploymentMode, DeploymentMode.Distributed.ToString());
                if (!deploymentMode.Equals(DeploymentMode.ServerCentric.ToString(), StringComparison.InvariantCultureIgnoreCase)) {
                    instances.Each(DisableFailoverForNode);
                }
                instances.Each(AddPluginOnTopology);
            }
        }

        public void OnStopping(INp6IntegratorPlugin instance) {
        }

        public void OnReloading(INp6IntegratorPlugin instance) {
        }

        private IEnumerable<string> GetServicesByType(string serviceType) {
            return Integrator.GetServices(serviceType);
        }

        private IEnumerable<string> GetInstances() {
            List<string> instances = new List<string>();

            var posInstances = GetServicesByType("POS");
            var wayInstances = GetServicesByType("WAY");
            var alridexInstances = GetServicesByType("ALRIDEX");
            var rpsInstances = GetServicesByType("RPS");

            // Distinct keeps the first occurrence, so WAY nodes come first, then POS, ALRIDEX and
            // RPS; any service without a parsable true startonload is dropped.
            instances = instances.Concat(wayInstances).Concat(posInstances).Concat(alridexInstances).Concat(rpsInstances).Where(IsStartOnLoad).Distinct().ToList();

            return instances;
        }

        private void DisableFailoverForNode(string serviceIdentifier) {
            Logger.WriteDebug($"[{ReportsShortName}] Disabling failover for node '{serviceIdentifier}'");
            Microkernel.DisableFailoverForNode(serviceIdentifier);
        }

        private IEnumerable<string> GetNodesToRunOnServer() {
            if (!Integrator.GetServices("PST").Any(IsStartOnLoad)) {
                return Enumerable.Empty<string>();
            }

            string nodes = Integrator.GetConfigurationParam(ConfigurationStoreWide, SectionOperationMode, LoadReportNodesOnServer, null);

            if (nodes == null) {
                return Enumerable.Empty<string>();
            }
            else {
                var parsedNodes = new List<string>();

                // Entries are not trimmed, so "POS0001, WAY0002" yields " WAY0002", whose length
                // of 8 fails the prefix-plus-four-digits check and is dropped; empty entries from
                // ",," are rejected as blank.
                nodes.Split(',').Where(IsValidNode).Each(c => parsedNodes.Add(c));

                Logger.WriteDebug(string.Format("LoadReportNodesOnServer configured with value '{0}'", nodes));
                if (parsedNodes.Count > 0)
                    Logger.WriteDebug(string.Format("The following node(s) configured on 'LoadReportNodesOnServer' param will be added for Reports Plugin: {0}", string.Join(", ", parsedNodes)));

                return parsedNodes;
            }
        }

        private bool IsValidNode(string node) {
            if (node.IsNullOrWhiteSpace()) {
                Logger.WriteDebug("Reports plugin will not be loaded for empty node name");
                return false;
            }

            string[] startWithNodes = { "POS", "WAY", "ALRIDEX", "RPS" };

            // Accepts a prefix plus exactly four digits, e.g. "POS0001" or "ALRIDEX0012"; "POS001" or
            // "pos0001" are rejected because the length and the case-sensitive prefix must match.
            if (startWithNodes.Any(p => node.Length == p.Length + 4
                && node.StartsWith(p)
                && node.Substring(p.Length).All(char.IsDigit)))
            {
                return true;
            }

            Logger.WriteDebug(string.Format("Reports plugin will not be loaded for node {0}. Invalid service", node));
            return false;
        }

        private void AddPluginOnTopology(string serviceIdentifier) {
            Logger.WriteDebug($"[{ReportsShortName}] Adding plugin on topology on node '{serviceIdentifier}'");

            PluginTopologyOptions options = new PluginTopologyOptions(false, true, false) {
                ShouldRunWhenDemoted = false,
                LoadSingleInstance = true
            };
            Microkernel.AddPluginOnTopology(ReportsAssemblyName, serviceIdentifier, true, options);
        }

        private bool IsStartOnLoad(string serviceIdentifier) {
            // A missing attribute defaults to "false". Boolean.TryParse ignores case and
            // surrounding spaces, so "True" counts as true, while values like "yes" or "1" fail to
            // parse and count as not starting on load.
            string startOnLoad = Integrator.GetServiceAttributes(serviceIdentifier, "startonload", "false");

            bool result;
            return Boolean.TryParse(startOnLoad, out result) && result;
        }

        /// <summary>
        /// Only the member names are used: as the default text and as the value compared against
        /// the configuration string.
        /// </summary>
        private enum DeploymentMode {
            Distributed,
            ServerCentric
        }
    }
}
