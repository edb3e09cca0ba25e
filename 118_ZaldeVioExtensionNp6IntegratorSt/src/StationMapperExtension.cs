/*
 * Adds the Station Mapper plugin to the topology when the NP6 integrator starts, but only if some
 * service of type 'PST' is set to start on load. The first such service is named in a debug log;
 * if none is found, a debug message is written instead and nothing is added.
 */
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Extension.Np6Integrator.StationMapper.Extensions;

using ZaldeVio.Framework.Logging;
using Np = ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Extension.Np6Integrator.StationMapper
{
    using System.ComponentModel.Composition;
    using System.Linq;


    [RequirePlugin("StationMapper")]
    [Export(typeof (INp6IntegratorExtension))]
    public class StationMapperExtension : Np6IntegratorExtensionBase
    {
        private const string ServiceType = "PST";
        private const string StationMapperAssemblyName = "ZaldeVio.Plugin.StationMapper.dll";
        private const string ServiceNotFoundMessage =
            "Could not find any service of type 'PST' configured to be started." +
            "Station Mapper will not start.";

        private const string ServiceFoundMessage =
            "Found service named as '{0}' configured to be started." +
            "Adding Station Mapper on topology.";

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public Np.IMicrokernel Microkernel { get; set; }

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            // IsSetToStart is bound to instance, so service names are checked in order and the
            // first one set to start is taken; null means none matched.
            var service = instance.GetServices(ServiceType).FirstOrDefault(instance.IsSetToStart);
            if (service == null)
            {
                Logger.WriteDebug(ServiceNotFoundMessage);
                return;
            }

            Logger.WriteDebug(string.Format(ServiceFoundMessage, service));
            Microkernel.AddPluginOnTopology(StationMapperAssemblyName, null, true, true);
        }

        /// <summary>
        /// Stopping takes no action.
        /// </summary>
        public override void OnStopping(INp6IntegratorPlugin instance)
        {
           
        }

      
    }

    
}
