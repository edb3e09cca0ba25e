/*
 * Fills a configuration list section with elements whose values come from the NP6 integrator
 * plugin or from caller-supplied data. Construction empties the list. Each From* call wraps one
 * configuration source in a value accessor taking a parameter name and a fallback. It then hands a
 * ConfigurationListSectionMapper built on that accessor to the caller's callback, which adds and
 * fills elements. FromCustomEntity instead adds one element per item of a caller-supplied
 * sequence. Every entry point catches exceptions, logs them at debug level and returns the
 * builder, so calls chain and one failing source does not stop the ones after it.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Logging;

#endregion

namespace ZaldeVio.Plugin.Np6Integrator.ConfigurationBuilder
{
    /// <summary>
    /// ConfigurationManager, Logger and Np6Integrator are not set by the constructor; callers
    /// assign them in an object initializer, and they are passed on to every mapper and element
    /// builder this class creates.
    /// </summary>
    public class ConfigurationListSectionBuilder : IConfigurationListSectionBuilder
    {
        #region Constants

        /// <summary>
        /// Format arguments are the list section name, the exception message and the stack trace;
        /// both the mapper path and the custom entity path use it.
        /// </summary>
        private const string ExecuteMapperFailedLogMessage =
            "Failed to execute mapper for ListSection {0}. Exception message: {1}. Exception stack trace: {2}.";

        #endregion

        #region Members

        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
        private readonly ListSection _listSection;

        #endregion

        #region Constructor

        public ConfigurationListSectionBuilder(ListSection listSection)
        {
            _listSection = listSection;
            // Existing elements are dropped as soon as the builder is created, before any source
            // is read, so afterwards the list holds only elements added through this builder; if
            // every source then fails, the list stays empty.
            _listSection.Elements.Clear();
        }

        #endregion

        #region Properties

        public IConfigurationManager ConfigurationManager { get; set; }

        public ILogger Logger { get; set; }

        public INp6IntegratorPlugin Np6Integrator { get; set; }

        #endregion

        #region Methods - Public

        public IConfigurationListSectionBuilder FromStoreProfile(string sectionName, Action<IConfigurationListSectionMapper> configurationMapperCallback)
        {
            // The accessor reads Np6Integrator when the mapper calls it, not here, so the plugin
            // property only has to be set before the callback runs; each mapped parameter causes
            // one plugin lookup.
            Func<string, string, string> valueAccessor = (paramName, fallback) => Np6Integrator.GetStoreProfileConfig(sectionName, paramName, fallback);

            ExecuteMapperCallback(configurationMapperCallback, valueAccessor);

            return this;
        }

        public IConfigurationListSectionBuilder FromConfiguration(string configurationName, string sectionName, Action<IConfigurationListSectionMapper> configurationMapperCallback)
        {
            Func<string, string, string> valueAccessor = (paramName, fallback) => Np6Integrator.GetConfigurationParam(configurationName, sectionName, paramName, fallback);

            ExecuteMapperCallback(configurationMapperCallback, valueAccessor);

            return this;
        }

        /// <summary>
        /// Differs from FromConfiguration only in the plugin lookup inside the accessor; the mapper
        /// and the callback see the same two-argument accessor either way.
        /// </summary>
        public IConfigurationListSectionBuilder FromServiceConfiguration(string serviceIdentifier,
                                                                         string sectionName,
                                                                         Action<IConfigurationListSectionMapper> configurationMapperCallback)
        {
            Func<string, string, string> valueAccessor = (paramName, fallback) =>
                                                         Np6Integrator.GetServiceConfigurationParam(serviceIdentifier,
                                                                                                    sectionName,
                                                                                                    paramName,
                                                                                                    fallback);

            ExecuteMapperCallback(configurationMapperCallback, valueAccessor);

            return this;
        }

        /// <summary>
        /// sectionComparer, which may be null, is handed unchanged to the plugin lookup on every
        /// accessor call.
        /// </summary>
        public IConfigurationListSectionBuilder FromServiceConfigurationUsingSectionComparer(string serviceIdentifier, string sectionName, Action<IConfigurationListSectionMapper> configurationMapperCallback, StringComparer sectionComparer = null)
        {
            Func<string, string, string> valueAccessor = (paramName, fallback) =>
                                                         Np6Integrator.GetServiceConfigurationParamUsingSectionComparer(serviceIdentifier,
                                                                                                    sectionName,
                                                                                                    paramName,
                                                                                                    fallback,
                                                                                                    sectionComparer);

            ExecuteMapperCallback(configurationMapperCallback, valueAccessor);

            return this;
        }

        public IConfigurationListSectionBuilder FromServiceAdaptorConfiguration(string serviceIdentifier, string adaptorName,
                                                                                string sectionName,
                                                                                Action<IConfigurationListSectionMapper>
                                                                                    configurationMapperCallback)
        {
            Func<string, string, string> valueAccessor = (paramName, fallback) =>
                                                         Np6Integrator.GetServiceAdaptorParam(serviceIdentifier,
                                                                                              adaptorName,
                                                                                              sectionName,
                                                                                              paramName,
                                                                                              fallback);

            ExecuteMapperCallback(configurationMapperCallback, valueAccessor);

            return this;
        }

        /// <summary>
        /// The data source runs once and ToList materializes it, so a lazy sequence is enumerated
        /// fully before any element is added. Empty data adds nothing. An exception from the
        /// source, or from the callback for one item, stops the remaining items but keeps elements
        /// already added, and is then logged.
        /// </summary>
        public IConfigurationListSectionBuilder FromCustomEntity<T>(Func<IEnumerable<T>> dataSourceCallback, Action<IConfigurationSectionBuilder, T> sectionBuilderCallback)
        {
            try
            {
                var data = dataSourceCallback().ToList();

                if (!data.Any())
                {
                    return this;
                }

                data.ForEach(value => BuildSection(sectionBuilderCallback, value));
            }
            catch (Exception e)
            {
                // The log names the list section, not the item that failed.
                Logger.WriteDebug(ExecuteMapperFailedLogMessage.Fmt(_listSection.Name, e.Message, e.StackTrace));
            }

            return this;
        }

        #endregion

        #region Methods - Private

        /// <summary>
        /// Catches failures from creating the mapper and from the caller's mapping callback, so a
        /// failing From* call never throws to the caller.
        /// </summary>
        private void ExecuteMapperCallback(Action<IConfigurationListSectionMapper> configurationMapperCallback, Func<string, string, string> valueAccessor = null)
        {
            try
            {
                configurationMapperCallback(CreateMapper(valueAccessor));
            }
            catch (Exception e)
            {
                Logger.WriteDebug(ExecuteMapperFailedLogMessage.Fmt(_listSection.Name, e.Message, e.StackTrace));
            }
        }

        /// <summary>
        /// Each call creates a fresh mapper bound to the same list section, so successive From*
        /// calls append to the same list.
        /// </summary>
        private IConfigurationListSectionMapper CreateMapper(Func<string, string, string> valueAccessor)
        {
            return new ConfigurationListSectionMapper(_listSection, valueAccessor)
            {
                ConfigurationManager = ConfigurationManager,
                Logger = Logger,
                Np6Integrator = Np6Integrator
            };
        }

        /// <summary>
        /// The element comes from _listSection.Add() before the callback runs, so a callback that
        /// throws can leave a partly filled element behind.
        /// </summary>
        private void BuildSection<T>(Action<IConfigurationSectionBuilder, T> sectionBuilderCallback, T value)
        {
            var builder = new ConfigurationSectionBuilder(_listSection.Add())
            {
                ConfigurationManager = ConfigurationManager,
                Logger = Logger,
                Np6Integrator = Np6Integrator
            };

            sectionBuilderCallback(builder, value);
        }

        #endregion
    }
}
