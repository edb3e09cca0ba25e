using System;

namespace ZaldeVio.Contracts.PosContracts.Np6Integrator
{
    /// <summary>
    /// Each source method copies parameters into this section and returns the builder so calls can
    /// be chained.
    /// </summary>
    public interface IConfigurationSectionBuilder
    {
        /// <summary>
        /// Transfers all configuration parameters from another section to this section.
        /// </summary>
        /// <param name="sectionName">The name of the store profile.</param>
        /// <param name="configurationMapperCallback">A callback containing the configuration mapping of each parameter.</param>
        /// <returns>Section builder</returns>
        IConfigurationSectionBuilder FromStoreProfile(string sectionName,
                                                      Action<IConfigurationSectionMapper>
                                                          configurationMapperCallback);

        /// <summary>
        /// Transfers all configuration parameters from the configuration store to this section.
        /// </summary>
        /// <param name="configurationName">The name of the configuration store.</param>
        /// <param name="sectionName">The name of the section.</param>
        /// <param name="configurationMapperCallback">A callback containing the configuration mapping of each parameter.</param>
        /// <returns>Section builder</returns>
        IConfigurationSectionBuilder FromConfiguration(string configurationName, string sectionName,
                                                      Action<IConfigurationSectionMapper>
                                                          configurationMapperCallback);

        /// <summary>
        /// Transfers all configuration parameters from the ZaldeVio Integrator service to this section.
        /// </summary>
        /// <param name="serviceIdentifier">The identifier of the integrator service.</param>
        /// <param name="sectionName">The name of the store profiles</param>
        /// <param name="configurationMapperCallback">A callback containing the configuration mapping of each parameter.</param>
        /// <returns>Section builder</returns>
        IConfigurationSectionBuilder FromServiceConfiguration(string serviceIdentifier, string sectionName,
                                                      Action<IConfigurationSectionMapper>
                                                          configurationMapperCallback);

        /// <summary>
        /// Transfers all configuration parameters from the ZaldeVio Integrator service to this section.
        /// </summary>
        /// <param name="serviceIdentifier">The identifier of the integrator service.</param>
        /// <param name="sectionName">The name of the store profiles</param>
        /// <param name="configurationMapperCallback">A callback containing the configuration mapping of each parameter.</param>
        /// <param name="sectionComparer">StringComparer to be used when comparing the name of the sections.</param>
        /// <returns>Section builder</returns>
        IConfigurationSectionBuilder FromServiceConfigurationUsingSectionComparer(string serviceIdentifier, string sectionName,
                                                      Action<IConfigurationSectionMapper>
                                                          configurationMapperCallback, StringComparer sectionComparer = null);

        /// <summary>
        /// Transfers all configuration parameters from the integrator host service adaptor to this section.
        /// </summary>
        /// <param name="serviceIdentifier">The identifier of the integrator service.</param>
        /// <param name="adaptorName">The name of the service adaptor.</param>
        /// <param name="sectionName">The name of the store profiles</param>
        /// <param name="configurationMapperCallback">A callback containing the configuration mapping of each parameter.</param>
        /// <returns>Section builder</returns>
        IConfigurationSectionBuilder FromServiceAdaptorConfiguration(string serviceIdentifier, string adaptorName, string sectionName,
                                                      Action<IConfigurationSectionMapper>
                                                          configurationMapperCallback);

        /// <summary>
        /// Sets a pre-defined parameter into this section, overriding if already exists.
        /// </summary>
        /// <param name="parameterName">The name of the parameter.</param>
        /// <param name="value">The value of the parameter.</param>
        /// <returns>Section builder</returns>
        IConfigurationSectionBuilder SetParameter(string parameterName, string value);

        /// <summary>
        /// Creates a subsection for this section.
        /// </summary>
        /// <param name="subSectionName">The name of the subsection.</param>
        /// <param name="subSectionBuilderCallback">A callback containing the subsection builder.</param>
        /// <returns>Section builder</returns>
        IConfigurationSectionBuilder ForSubSection(string subSectionName, Action<IConfigurationSectionBuilder> subSectionBuilderCallback);

        /// <summary>
        /// Creates a list subsection for this section.
        /// </summary>
        /// <param name="listSubSectionName">The name of the list subsection.</param>
        /// <param name="listSubSectionBuilderCallback">A callback containing the list subsection builder.</param>
        /// <returns>Section builder</returns>
        IConfigurationSectionBuilder ForListSubSection(string listSubSectionName, Action<IConfigurationListSectionBuilder> listSubSectionBuilderCallback);
    }
}
