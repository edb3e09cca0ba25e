/*
 * Declares lifecycle calls for server-centric services: prepare from a plugin instance, restart
 * services, stop services, and stop the manager.
 */
using ZaldeVio.Contracts.PosContracts.Np6Integrator;

namespace ZaldeVio.Plugin.Np6Integrator.ServerCentricServices
{
    public interface IServerCentricServicesManager
    {
        #region Methods

        void RestartServices();

        void Prepare(INp6IntegratorPlugin instance);

        void StopServices();

        void Stop();

        #endregion
    }
}
