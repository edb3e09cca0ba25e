/*
 * Declares a factory whose CreateNew turns a Section, plus an optional node name, into a
 * ConfigurationSectionBuilder.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.Np6Integrator.ConfigurationBuilder
{
    public interface IConfigurationSectionBuilderFactory
    {
        #region Methods

        ConfigurationSectionBuilder CreateNew(Section section, string nodeName = null);

        #endregion
    }
}
