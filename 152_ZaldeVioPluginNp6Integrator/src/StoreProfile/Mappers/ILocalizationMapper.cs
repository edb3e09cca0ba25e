/*
 * Declares a mapper that writes localization into a configuration section builder.
 */
using ZaldeVio.Contracts.PosContracts.Np6Integrator;

namespace ZaldeVio.Plugin.Np6Integrator.StoreProfile.Mappers
{
    public interface ILocalizationMapper
    {
        void GetLocalization(IConfigurationSectionBuilder builder);
    }
}
