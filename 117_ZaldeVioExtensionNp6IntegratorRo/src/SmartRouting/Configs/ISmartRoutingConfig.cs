using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Extension.Np6Integrator.Routing.SmartRouting.Configs
{
    public interface ISmartRoutingConfig
    {
        void OnStart( INp6IntegratorPlugin instance, string smartRoutingQueue );
        /// <summary>
        /// Merge takes no arguments, so it can only combine state already loaded through OnStart or
        /// ReadAlridex.
        /// </summary>
        void Merge();
        void ReadAlridex(Section section);
    }
}
