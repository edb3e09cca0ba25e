using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using System.ComponentModel.Composition;

namespace ZaldeVio.Extension.Np6Integrator.ProductOutage
{
    [Export(typeof(INp6IntegratorExtension)), RequirePlugin("ProductOutage")]
    class ProductOutageExtension : Np6IntegratorExtensionBase
    {
        [Import]
        public IMicrokernel Microkernel { get; set; }

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            // Registers the module with the plugin runtime; it runs when demoted, is not replicated
            // on failover, and loads a single instance.
            Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.ProductOutage.dll", null, true, new PluginTopologyOptions(shouldRunWhenDemoted: true, shouldReplicateWhenFailover: false, loadSingleInstance: true));
        }

        /// <summary>
        /// Left empty because the module is not stopped along with the host.
        /// </summary>
        public override void OnStopping(INp6IntegratorPlugin instance)
        {
        }
    }
}
