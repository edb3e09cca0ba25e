/*
 * Hooks into the Np6 integrator plugin's lifecycle through MEF. When the host starts that plugin,
 * this extension asks the microkernel to add the USUtilities plugin assembly to its topology.
 * Stopping does nothing.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Extension.USUtilities
{
    /// <summary>
    /// Exported as INp6IntegratorExtension so a MEF container can find it. The imports must be
    /// filled before OnStarting runs, because that method uses Logger and MicroKernal with no null
    /// checks.
    /// </summary>
    [Export(typeof(INp6IntegratorExtension))]
    [RequirePluginAttribute("USUtilities")]
    public class USUtilitiesPluginExtension : Np6IntegratorExtensionBase
    {
        [Import]
        public IMicrokernel MicroKernal { get; set; }

        [Import]
        public IConfigurationManager ConfigurationManager { get; set; }

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        [Import]
        public ILogger Logger { get; set; }

      

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            Logger.WriteDebug("[USUtilitiesPluginExtension] [OnStarting]");
            var pluginTopologyOptions = new PluginTopologyOptions(true, false, true);
            MicroKernal.AddPluginOnTopology(
                "ZaldeVio.Plugin.USUtilities.dll",
                null,
                true,
                pluginTopologyOptions);
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {
        }

     
    }
}
