/*
 * On its first start, this MEF-exported integrator extension adds the ProductsDb plugin assembly
 * to the microkernel topology; any later start, or a reload, makes the imported products database
 * reload instead. Stopping does nothing.
 */
using System.ComponentModel.Composition;
using System.Threading;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Extension.Np6Integrator.ProductsDb
{
    [RequirePlugin(PluginName)]
    [Export(typeof(INp6IntegratorExtension))]
    public class ProductsDbNp6IntegratorExtension : Np6IntegratorExtensionBase
    {
        private const string PluginName = "ProductsDb";
        /// <summary>
        /// Stays 0 until the first OnStarting call, then becomes 1.
        /// </summary>
        private int _started;

        [Import]
        public IProductsDb ProductsDb { get; set; }

        [Import]
        public IMicrokernel Microkernel { get; set; }

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            // The atomic swap returns the old value, so only one caller sees 0 and adds the
            // plugin, even when starts happen concurrently.
            if (Interlocked.Exchange(ref _started, 1) == 0)
            {
                // Asks for a single instance that keeps running when demoted and is not replicated
                // on failover.
                var topologyOptions = new PluginTopologyOptions(false, true, false)
                {
                    LoadSingleInstance = true,
                    ShouldRunWhenDemoted = true,
                    ShouldReplicateWhenFailover = false,
                };
                this.Logger.WriteDebug(string.Format("Adding '{0}' to topology.", "ZaldeVio.Plugin.ProductsDb.dll"));
                this.Microkernel.AddPluginOnTopology("ZaldeVio.Plugin.ProductsDb.dll", null, true, topologyOptions);
            }
            else
            {
                // A repeated start reloads the data instead of adding the plugin to the topology a
                // second time.
                OnReloading(instance);
            }
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {
        }

        public override void OnReloading(INp6IntegratorPlugin instance)
        {
            this.Logger.WriteDebug(string.Format("Reloading {0}.", PluginName));
            this.ProductsDb.Reload();
        }

        /// <summary>
        /// Hides the base Logger and holds EmptyLogger.Instance until composition sets it.
        /// </summary>
        [Import]
        public new ILogger Logger { get; set; } = EmptyLogger.Instance;
    }
}
