using System;
using System.Collections.Generic;

namespace ZaldeVio.Contracts.PosContracts.Np6Integrator
{
    /// <summary>
    /// Builds a list of sections from a named source; each method returns the builder so calls can
    /// be chained.
    /// </summary>
    public interface IConfigurationListSectionBuilder
    {
        /// <summary>
        /// Transforms a collection of configuration store profiles with a given name into a list of configuration sections.
        /// </summary>
        /// <param name="sectionName">The name of the store profiles.</param>
        /// <param name="configurationMapperCallback">A callback containing the configuration mapping of each store profile.</param>
        /// <returns>Section builder</returns>
        IConfigurationListSectionBuilder FromStoreProfile(string sectionName,
                                                          Action<IConfigurationListSectionMapper>
                                                              configurationMapperCallback);

        /// <summary>
        /// Transforms a collection of configuration options with a given name into a list of configuration sections.
        /// </summary>
        /// <param name="configurationName">The name of the configuration.</param>
        /// <param name="sectionName">The name of the configuration options.</param>
        /// <param name="configurationMapperCallback">A callback containing the configuration mapping of each option.</param>
        /// <returns>Section builder</returns>
        IConfigurationListSectionBuilder FromConfiguration(string configurationName, string sectionName,
                                                          Action<IConfigurationListSectionMapper>
                                                              configurationMapperCallback);

        /// <summary>
        /// Transforms a collection of service parameters with a given name into a list of configuration sections.
        /// </summary>
        /// <param name="serviceIdentifier">The identifier of the integrator service.</param>
        /// <param name="sectionName">The name of the service parameters.</param>
        /// <param name="configurationMapperCallback">A callback containing the configuration mapping of each parameter.</param>
        /// <returns>Section builder</returns>
        IConfigurationListSectionBuilder FromServiceConfiguration(string serviceIdentifier, string sectionName,
                                                          Action<IConfigurationListSectionMapper>
                                                              configurationMapperCallback);

        /// <summary>
        /// Transforms a collection of service parameters with a given name into a list of configuration sections.
        /// </summary>
        /// <param name="serviceIdentifier">The identifier of the integrator service.</param>
        /// <param name="sectionName">The name of the service parameters.</param>
        /// <param name="configurationMapperCallback">A callback containing the configuration mapping of each parameter.</param>
        /// <param name="sectionComparer">StringComparer to be used when comparing the name of the sections.</param>
        /// <returns>Section builder</returns>
        IConfigurationListSectionBuilder FromServiceConfigurationUsingSectionComparer(string serviceIdentifier, string sectionName,
                                                          Action<IConfigurationListSectionMapper>
                                                              configurationMapperCallback, StringComparer sectionComparer = null);

        /// <summary>
        /// Transforms a collection of service adaptor parameters with a given name into a list of configuration sections.
        /// </summary>
        /// <param name="serviceIdentifier">The identifier of the integrator service.</param>
        /// <param name="adaptorName">The name of the target service adaptor.</param>
        /// <param name="sectionName">The name of the service parameters.</param>
        /// <param name="configurationMapperCallback">A callback containing the configuration mapping of each parameter.</param>
        /// <returns>Section builder</returns>
        IConfigurationListSectionBuilder FromServiceAdaptorConfiguration(string serviceIdentifier, string adaptorName,
                                                          string sectionName,
                                                          Action<IConfigurationListSectionMapper>
                                                              configurationMapperCallback);

        /// <summary>
        /// Transforms an enumerable ojbect collection into a list of configuration sections.
        /// </summary>
        /// <returns>Section builder</returns>
        IConfigurationListSectionBuilder FromCustomEntity<T>(System.Func<IEnumerable<T>> dataSourceCallback,
                                                             System.Action<IConfigurationSectionBuilder, T>
                                                                 sectionBuilderCallback);
    }
}
