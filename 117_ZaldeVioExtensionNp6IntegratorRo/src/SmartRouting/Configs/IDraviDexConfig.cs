/*
 * Contract for startup from a plugin instance, plus a start call taking a node name and key that
 * returns a bool.
 */
using ZaldeVio.Contracts.PosContracts.Np6Integrator;

namespace ZaldeVio.Extension.Np6Integrator.Routing.SmartRouting.Configs
{
    public interface IDraviDexConfig
    {
        void OnStart( INp6IntegratorPlugin instance );
        bool StartGalleDorPlugin( string nodeName, string alridexKey );
    }
}
