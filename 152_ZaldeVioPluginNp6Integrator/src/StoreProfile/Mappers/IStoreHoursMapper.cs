/*
 * Declares a mapper that writes store hours into a builder using the plugin instance.
 */
using ZaldeVio.Contracts.PosContracts.Np6Integrator;

namespace ZaldeVio.Plugin.Np6Integrator.StoreProfile.Mappers
{
    public interface IStoreHoursMapper
    {
        void GetStoreHours(IConfigurationSectionBuilder builder, INp6IntegratorPlugin instance);
    }
}
