/*
 * Declares a single parameterless Configure operation for legacy configuration.
 */
namespace ZaldeVio.Plugin.Np6Integrator.Services
{
    public interface ILegacyConfigurationMananger
    {
        #region Methods

        void Configure();

        #endregion
    }
}
