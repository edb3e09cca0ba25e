/*
 * Contract for building, setting up and committing configuration for a plugin instance per monitor
 * type and service.
 */
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Extension.Np6Integrator.ORB.Services;

namespace ZaldeVio.Extension.Np6Integrator.ORB.Configurations
{
    public interface IConfigurationParser
    {
        void BuildConfiguration(string monitorType, string service);
        void Setup(INp6IntegratorPlugin instance, IMediaDbManager mediaDbManager);
        void Commit();
    }
}
