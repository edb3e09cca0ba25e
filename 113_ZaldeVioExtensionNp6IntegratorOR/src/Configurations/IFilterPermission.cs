/*
 * Contract for merging per-service, per-monitor-type permissions, committing them, and binding a
 * plugin instance.
 */
using ZaldeVio.Contracts.PosContracts.Np6Integrator;

namespace ZaldeVio.Extension.Np6Integrator.ORB.Configurations
{
    public interface IFilterPermission
    {
        void Merge(string service, string monitorType);
        void Commit();
        void Setup(INp6IntegratorPlugin instance);
    }
}
