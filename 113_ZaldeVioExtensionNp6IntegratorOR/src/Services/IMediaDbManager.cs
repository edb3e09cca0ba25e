/*
 * Contract for registering media repository paths and configuring them per plugin instance and
 * service.
 */
using ZaldeVio.Contracts.PosContracts.Np6Integrator;

namespace ZaldeVio.Extension.Np6Integrator.ORB.Services
{
    public interface IMediaDbManager
    {
        void AddRepository(string path);
        void Configure(INp6IntegratorPlugin instance, string service);
    }
}
