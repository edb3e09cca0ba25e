/*
 * When the integrator plugin starts, this extension takes the services it lists under "POS" and
 * keeps those that pass the startup rules. It adds one Cashless30 plugin node on the topology for
 * each remaining service. The rules object and the microkernel are both supplied by MEF import.
 * Stopping does nothing.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Extension.Np6Integrator.Cashless30
{
    [Export(typeof(INp6IntegratorExtension))]
    [RequirePlugin("Cashless30")]
    public class Cashless30PluginExtension : Np6IntegratorExtensionBase
    {
        [Import] public IMicrokernel MicroKernal { get; set; }
        [Import] public IConfigurationManager ConfigurationManager { get; set; }
        [Import] public ISystemProperties SystemProperties { get; set; }
        [Import] public ILogger Logger { get; set; }
        [Import] public IPosExtensionStartupRules StartupRules { get; set; }

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            Logger.WriteDebug("[Cashless30PluginExtension] OnStarting function start");
            var posPluginNameList = instance.GetServices("POS").ToList();
            // Each service name goes through the startup rules, and only names for which Run
            // returns true stay in the list.
            posPluginNameList = posPluginNameList.Where(c => StartupRules.Run(c)).ToList();
            Logger.WriteDebug("[Cashless30PluginExtension] Number of POS services found = " + posPluginNameList.Count);
            // With no qualifying service the method returns before adding any node, so the closing
            // "end" debug line is not written.
            if (posPluginNameList.Count <= 0) return;
            posPluginNameList.ForEach(posService =>
            {
                // A new options object is created for each service, all with the same flag values.
                var pluginTopologyOptions = new PluginTopologyOptions(true, false, true);
                // The same plugin assembly is added once per service, with that service name
                // passed alongside it, so two qualifying services give two nodes.
                MicroKernal.AddPluginOnTopology("ZaldeVio.Plugin.US.Cashless30.dll", posService, true, pluginTopologyOptions);
                Logger.WriteDebug("[Cashless30PluginExtension] Statrting cashless plugin node " + posService);
            });
            Logger.WriteDebug("[Cashless30PluginExtension] OnStarting function end");
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {
            // Stopping has nothing to undo, because nodes added in OnStarting are not tracked
            // here.
            return;
        }
    }
}
