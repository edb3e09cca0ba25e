/*
 * Declares a mapper that fills a section builder with business limits using the plugin instance.
 */
using ZaldeVio.Contracts.PosContracts.Np6Integrator;

namespace ZaldeVio.Plugin.Np6Integrator.StoreProfile.Mappers
{
    public interface IBusinessLimitsMapper
    {
        void GetBusinessLimits(IConfigurationSectionBuilder builder, INp6IntegratorPlugin instance);
    }
}
