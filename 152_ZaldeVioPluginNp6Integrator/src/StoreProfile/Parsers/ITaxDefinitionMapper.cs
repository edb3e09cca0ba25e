/*
 * Declares a mapper that supplies tax definitions to a section builder using the plugin instance.
 */
using ZaldeVio.Contracts.PosContracts.Np6Integrator;

namespace ZaldeVio.Plugin.Np6Integrator.StoreProfile.Parsers
{
    public interface ITaxDefinitionMapper
    {
        #region Methods

        void GetTaxDefinition(IConfigurationSectionBuilder builder, INp6IntegratorPlugin instance);

        #endregion
    }
}
