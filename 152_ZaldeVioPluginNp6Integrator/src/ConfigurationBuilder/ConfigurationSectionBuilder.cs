/*
 * Edits one configuration section in place and then persists it. Callers chain calls that copy
 * values from NP6 plugin sources into the section's parameters through a
 * ConfigurationSectionMapper, or that set parameters directly. Other calls descend into named
 * subsections and list subsections with nested builders sharing the same services. Every step
 * catches and logs its own failures at debug level, so the chain continues. Commit, called last,
 * writes the section through the configuration manager, either as a whole section or under the
 * node name given at construction.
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
    /// Only Commit persists anything; the nested builders made by ForSubSection and
    /// ForListSubSection are not committed by this class.
    /// </summary>
    public class ConfigurationSectionBuilder : ICommitableConfigurationSectionBuilder
    {
		#region Members

		/// <summary>
		/// Used in place of a null section. It is one static instance shared by every builder built
		/// with a null section, and Commit recognises it by reference and returns without
		/// persisting.
		/// </summary>
		[SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
        public  static readonly Section NullSection = new Section("", "");
        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
        private readonly Section _rootSection;
        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
        private readonly string _nodeName;
        /// <summary>
        /// Snapshot of the section's parameters taken at construction; SetParameter looks names up
        /// here, so parameters added to the section afterwards are not found.
        /// </summary>
        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
        private readonly List<Parameter> _parameters;
		
		#endregion
		
        #region Constructor

        /// <summary>
        /// nodeName selects how Commit persists: null or whitespace updates the section itself,
        /// anything else updates it under that node.
        /// </summary>
        public ConfigurationSectionBuilder(Section section, string nodeName = null)
        {
            _rootSection = section ?? NullSection;
            _nodeName = nodeName;

            _parameters = _rootSection.Parameters.ToList();
        }
        #endregion

		#region Properties

        public IConfigurationManager ConfigurationManager { get; set; }

        public ILogger Logger { get; set; }

        public INp6IntegratorPlugin Np6Integrator { get; set; }

        #endregion

		#region Methods - Public

        public IConfigurationSectionBuilder FromStoreProfile(string sectionName, Action<IConfigurationSectionMapper> configurationMapperCallback)
        {
            // The mapper evaluates this accessor lazily, once per MapParameter call.
            Func<string, string, string> valueAccessor = (paramName, fallback) => Np6Integrator.GetStoreProfileConfig(sectionName, paramName, fallback);

            ExecuteMapperCallback(configurationMapperCallback, valueAccessor);

            return this;
        }

        public IConfigurationSectionBuilder FromConfiguration(string configurationName, string sectionName, Action<IConfigurationSectionMapper> configurationMapperCallback)
        {
            Func<string, string, string> valueAccessor = (paramName, fallback) => Np6Integrator.GetConfigurationParam(configurationName, sectionName, paramName, fallback);

            ExecuteMapperCallback(configurationMapperCallback, valueAccessor);

            return this;
        }

        public IConfigurationSectionBuilder FromServiceConfiguration(string serviceIdentifier,
                                                                     string sectionName,
                                                                     Action<IConfigurationSectionMapper> configurationMapperCallback)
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
        /// sectionComparer, which may be null, is handed unchanged to the plugin lookup.
        /// </summary>
        public IConfigurationSectionBuilder FromServiceConfigurationUsingSectionComparer(string serviceIdentifier, string sectionName, Action<IConfigurationSectionMapper> configurationMapperCallback, StringComparer sectionComparer = null)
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

        public IConfigurationSectionBuilder FromServiceAdaptorConfiguration(string serviceIdentifier, string adaptorName,
                                                                            string sectionName,
                                                                            Action<IConfigurationSectionMapper>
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
        /// A name missing from the snapshot is logged and ignored; if the parameter rejects the
        /// value, the failure is logged and its ValueString is set to null by
        /// ParameterCollectionExtensions.SetValue.
        /// </summary>
        public IConfigurationSectionBuilder SetParameter(string parameterName, string value)
        {
            _parameters.SetValue(parameterName, value, Logger);

            return this;
        }

        public IConfigurationSectionBuilder ForSubSection(string subSectionName, Action<IConfigurationSectionBuilder> subSectionBuilderCallback)
        {
            // Takes the first subsection whose name matches with case-sensitive ordinal
            // comparison; later subsections with the same name are never reached.
            var subSection = System.Linq.Enumerable.FirstOrDefault(_rootSection.SubSections, c => c.Name == subSectionName);

            if (subSection == null)
            {
                Logger.WriteDebug("Could not find SubSection {0}. Callback will not be executed.".Fmt(subSectionName));
                return this;
            }

            // The child gets no node name and shares this builder's services; it edits the
            // subsection object, which belongs to _rootSection.
            var builder = new ConfigurationSectionBuilder(subSection)
            {
                ConfigurationManager = ConfigurationManager,
                Logger = Logger,
                Np6Integrator = Np6Integrator
            };

            // A callback failure is logged and swallowed, so the parent chain continues and any
            // changes the callback made before failing remain.
            try
            {
                Logger.WriteDebug("Executing builder for SubSection {0} of Section {1}.".Fmt(subSectionName, _rootSection.Name));
                subSectionBuilderCallback(builder);
            }
            catch (Exception e)
            {
                Logger.WriteDebug("Failed to execute builder for SubSection {0}. Exception message: {1}. Exception stack trace: {2}."
                    .Fmt(subSectionName, e.Message, e.StackTrace));
            }

            return this;
        }

        public IConfigurationSectionBuilder ForListSubSection(string listSubSectionName, Action<IConfigurationListSectionBuilder> listSubSectionBuilderCallback)
        {
            var subSection = System.Linq.Enumerable.FirstOrDefault(_rootSection.ListSubSections, c => c.Name == listSubSectionName);

            if (subSection == null)
            {
                Logger.WriteDebug("Could not find ListSubSection {0}. Callback will not be executed.".Fmt(listSubSectionName));
                return this;
            }

            // Creating the list builder clears the list subsection's elements immediately, so a
            // matching list ends up emptied even if the callback throws before adding anything.
            var builder = new ConfigurationListSectionBuilder(subSection)
            {
                ConfigurationManager = ConfigurationManager,
                Logger = Logger,
                Np6Integrator = Np6Integrator
            };

            try
            {
                Logger.WriteDebug("Executing builder for ListSubSection {0} of Section {1}.".Fmt(listSubSectionName, _rootSection.Name));
                listSubSectionBuilderCallback(builder);
            }
            catch (Exception e)
            {
                Logger.WriteDebug("Failed to execute builder for ListSubSection {0}. Exception message: {1}. Exception stack trace: {2}."
                    .Fmt(listSubSectionName, e.Message, e.StackTrace));
            }

            return this;
        }

        /// <summary>
        /// Call after all edits; ConfigurationManager must be set unless the builder wraps
        /// NullSection, which returns first. Both update paths pass the same three flags.
        /// </summary>
        public void Commit()
        {
            if (_rootSection == NullSection)
            {
                return;
            }

            // Whitespace-only node names count as absent; for example, " " takes the UpdateSection
            // path.
            if (string.IsNullOrWhiteSpace(_nodeName))
            {
                ConfigurationManager.UpdateSection(_rootSection, false, true, true);
                return;
            }

            ConfigurationManager.UpdateNodeSection(_rootSection, _nodeName, false, true, true);
        }

		#endregion
		
		#region Methods - Private

        /// <summary>
        /// Covers failures in creating the mapper and in the caller's callback; MapParameter also
        /// catches its own errors, so one bad parameter does not end the callback.
        /// </summary>
        private void ExecuteMapperCallback(Action<IConfigurationSectionMapper> configurationMapperCallback, Func<string, string, string> valueAccessor)
        {
            try
            {
                configurationMapperCallback(CreateMapper(valueAccessor));
            }
            catch (Exception e)
            {
                Logger.WriteDebug("Failed to execute mapper for Section {0}. Exception message: {1}. Exception stack trace: {2}."
                        .Fmt(_rootSection.Name, e.Message, e.StackTrace));
            }
        }

        /// <summary>
        /// The section mapper only needs the logger; it writes into the section's parameter objects
        /// through its own snapshot.
        /// </summary>
        private IConfigurationSectionMapper CreateMapper(Func<string, string, string> valueAccessor)
        {
            return new ConfigurationSectionMapper(_rootSection, valueAccessor)
            {
                Logger = Logger
            };
        }

		#endregion
    }
}
