using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Caching;
using System.Text.RegularExpressions;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Exceptions;
using ZaldeVio.Framework.Extensions;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.DependencyResolver;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Framework.Microkernel.Configuration
{
    [Export(typeof(IConfigurationManager))]
    [Export(typeof(IMicrokernelExtension))]
    [Export(typeof(IResolverProvider))]
    internal class ConfigurationManager : MarshalByRefObject, IConfigurationManager, IMicrokernelExtension, IResolverProvider
    {
        /// <summary>
        /// Keyed by section id (global or per node); entries expire after five minutes without
        /// access and are then reloaded from persistence.
        /// </summary>
        private readonly ObjectCache _cache = new MemoryCache("ConfigurationManager");

        private static readonly CacheItemPolicy CachePolicy = new CacheItemPolicy
        {
            SlidingExpiration = TimeSpan.FromMinutes(5)
        };

        /// <summary>
        /// Section name to the set of plugin ids that declared it; the byte value is unused and the
        /// dictionary serves as a concurrent set.
        /// </summary>
        private readonly ConcurrentDictionary<string, ConcurrentDictionary<Guid, byte>> _sectionPlugins =
            new ConcurrentDictionary<string, ConcurrentDictionary<Guid, byte>>();

        /// <summary>
        /// Plugin id to the names of the sections it declared, replaced wholesale each time the
        /// plugin is resolved.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, string[]> _pluginSections = new ConcurrentDictionary<Guid, string[]>();

        [Import] private IPluginsManager _pluginsManager;

        [Import] private IPersistence _persistence;

        /// <summary>
        /// The section identifier prefix.
        /// </summary>
        public const string SectionIdPrefix = "ConfigurationSections/";

        /// <summary>
        /// Defaults to a no-op logger so logging works even when nothing is imported.
        /// </summary>
        [Import] private ILogger _log = new EmptyLogger();

        /// <summary>
        /// Default constructor to be used with MEF.
        /// </summary>
        public ConfigurationManager()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationManager" /> class.
        /// </summary>
        /// <param name="pluginsManager">The plugins manager.</param>
        /// <param name="persistence">The persistence.</param>
        public ConfigurationManager(IPluginsManager pluginsManager = null, IPersistence persistence = null)
        {
            // Without a plugins manager the event subscriptions in OnMicrokernelStarting would
            // throw, so a local one is created.
            _pluginsManager = pluginsManager ?? new PluginsManager();
            _persistence = persistence;
        }

        /// <summary>
        /// It tells .NET to disable Remoting lease, to keep the singleton alive.
        /// </summary>
        /// <returns>null</returns>
        public override object InitializeLifetimeService()
        {
            // A null lease means this remoted singleton is never collected by the remoting
            // lifetime service.
            return null;
        }

        #region Implementation of IMicrokernelExtension

        /// <summary>
        /// Called when Microkernel is starting.
        /// </summary>
        public void OnMicrokernelStarting()
        {
            // Sections are registered on resolve, before loading, so that PluginLoading finds the
            // plugin's section names in _pluginSections.
            _pluginsManager.PluginResolved += RegisterConfigurationSections;
            _pluginsManager.PluginLoading += PluginLoading;
        }

        /// <summary>
        /// Called when Microkernel is stopping.
        /// </summary>
        public void OnMicrokernelStopping()
        {
            _pluginsManager.PluginResolved -= RegisterConfigurationSections;
            _pluginsManager.PluginLoading -= PluginLoading;
        }

        #endregion

        #region Implementation of IConfigurationManager

        /// <summary>
        /// Updates the configuration with values from the given arguments.<br /><br />
        /// The arguments must be in the form: <c>-Csection1,parameter1=value1</c> For example: <br />
        /// <c>-Csection1,parameter1=value1</c>
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public void AddFromArguments(IEnumerable<string> args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // Section and parameter names allow word characters, dots and hyphens; the value is
            // everything after the first '=' and may be empty. For example "-CDb,Port=8080" gives
            // section "Db", parameter "Port", value "8080".
            var re = new Regex(@"^-C([\w\.\-]+),([\w\.\-]+)=(.*)$");

            var sections = new Dictionary<string, Section>();

            foreach (var arg in args)
            {
                var match = re.Match(arg);

                if (match.Success == false)
                {
                    // Arguments not in the -C form are skipped silently.
                    continue;
                }

                var sectionName = match.Groups[1].Value;
                var parameterName = match.Groups[2].Value;
                var parameterValue = match.Groups[3].Value;

                /* get/load original from DB */
                Section section;
                sections.TryGetValue(sectionName, out section);
                // Edits go to a clone so the cached instance is not touched before UpdateSection
                // merges and stores it. A section missing from the store starts empty.
                section = section ?? (ReadSection(sectionName) ?? new Section(sectionName, string.Empty)).Clone();
                // Several arguments for one section accumulate into the same clone and are saved
                // once.
                sections[sectionName] = section;

                try
                {
                    var existingParameter = section.Get(parameterName);

                    if (existingParameter != null)
                    {
                        existingParameter.ValueString = parameterValue;
                    }
                    else
                    {
                        // Copies into a new list when Parameters is not already a List, so it can
                        // be appended to.
                        var parameters = section.Parameters as List<Parameter> ?? new List<Parameter>(section.Parameters);
                        parameters.Add(new StringParameter(parameterName, string.Empty) { Value = parameterValue });
                        section.Parameters = parameters;
                    }
                }
                catch (InvalidParameterValueException ex)
                {
                    _log.WriteDebug("Ignoring invalid parameter value passed in the command-line. Section: {0}, Parameter: {1}, Value: {2}, Message: {3}".Fmt(sectionName, parameterName, parameterValue, ex.Message));
                    // Ignore bad parameter
                }
            }

            // Each section is stored and its plugins reconfigured only after every argument has
            // been applied.
            foreach (var section in sections.Values)
            {
                UpdateSection(section);
            }
        }

        /// <summary>
        /// Reads the given section and override its value with values from an underlying persistence.
        /// </summary>
        /// <param name="section">The section to be read.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public void ReadSection(Section section)
        {
            if (section == null)
            {
                throw new ArgumentNullException("section");
            }

            var sectionFromPersistence = ReadSection(section.Name);

            if (sectionFromPersistence == null)
            {
                return;
            }

            var changed = false;
            // The persisted values are merged into the caller's section object; the changed flag
            // is not needed here.
            MergeSection(section, sectionFromPersistence, ref changed);
        }

        /// <summary>
        /// Reads the section with the given name from the underlying persistence.
        /// </summary>
        /// <param name="sectionName">Name of the section.</param>
        /// <returns>The loaded section or null if not found in the repository.</returns>
        public Section ReadSection(string sectionName)
        {
            var id = GetSectionId(sectionName);
            return GetSectionById(id);
        }

        /// <summary>
        /// Reads the section with the given name from the underlying persistence.
        /// </summary>
        /// <param name="sectionName">Name of the section.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <returns>The loaded section or null if not found in the repository.</returns>
        public Section ReadNodeSection(string sectionName, string nodeName)
        {
            var id = GetNodeSectionId(sectionName, nodeName);
            return GetSectionById(id);
        }

        /// <summary>
        /// Updates the persistence with the given section configuration.
        /// <b>Note: </b>Only true plugins can update configuration for now.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="replace">if set to <c>true</c> it will replace the current configuration.</param>
        /// <param name="updateStructure">if set to <c>true</c> sections with same name will be updated to reflect received structure definition.</param>
        /// <param name="updateParameterValues">if set to <c>true</c> parameters with same name will have its values updated from received configuration.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public void UpdateSection(Section section, bool replace = false, bool updateStructure = true, bool updateParameterValues = true)
        {
            if (section == null)
            {
                throw new ArgumentNullException("section");
            }

            var id = GetSectionId(section.Name);

            UpdateSectionById(section, id, null, replace, updateStructure, updateParameterValues);
        }

        /// <summary>
        /// Updates the persistence with the given node section configuration.
        /// <b>Note: </b>Only a true plugin can update configuration for now.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <param name="replace">if set to <c>true</c> it will replace the current configuration.</param>
        /// <param name="updateStructure">if set to <c>true</c> sections with same name will be updated to reflect received structure definition.</param>
        /// <param name="updateParameterValues">if set to <c>true</c> parameters with same name will have its values updated from received configuration.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="System.ArgumentException">invalid nodeName</exception>
        public void UpdateNodeSection(Section section, string nodeName, bool replace = false, bool updateStructure = true, bool updateParameterValues = true)
        {
            if (section == null)
            {
                throw new ArgumentNullException("section");
            }

            if (string.IsNullOrWhiteSpace(nodeName))
            {
                throw new ArgumentException("invalid nodeName");
            }

            var id = GetNodeSectionId(section.Name, nodeName);

            UpdateSectionById(section, id, nodeName, replace, updateStructure, updateParameterValues);
        }

        /// <summary>
        /// Reconfigures all plugins.
        /// </summary>
        public void ReconfigureAllPlugins()
        {
            // Only plugins that declared sections are reconfigured; stopped, faulted and zombie
            // ones are skipped inside ReconfigurePlugin.
            _pluginSections.Keys.Select(x => _pluginsManager.GetPlugin(x)).ForEach(x => ReconfigurePlugin(x));
        }

        /// <summary>
        /// Gets the configured section names.
        /// </summary>
        /// <returns>All configured section names</returns>
        public IEnumerable<string> GetConfiguredSectionNames()
        {
            return _sectionPlugins.Keys;
        }

        /// <summary>
        /// Gets the node sections with parameters using legacy location.
        /// </summary>
        /// <returns>The sections found</returns>
        public IEnumerable<KeyValuePair<string, Section>> GetSectionsWithParameterWithLegacyLocation()
        {
            var sections = new List<KeyValuePair<string, Section>>();

            _sectionPlugins.Each(sectionPlugins =>
            {
                var sectionName = sectionPlugins.Key;
                sectionPlugins.Value.Each(pluginId =>
                {
                    var plugin = _pluginsManager.GetPlugin(pluginId.Key);

                    // Plugins without a node name have no node section to inspect.
                    if (plugin.Context.NodeName.IsNullOrWhiteSpace())
                    {
                        return;
                    }

                    var section = ReadNodeSection(sectionName, plugin.Context.NodeName);

                    if (section == null || !section.LegacyLocationParameters.Any())
                    {
                        return;
                    }

                    sections.Add(new KeyValuePair<string, Section>(plugin.Context.NodeName, section));
                });
            });

            return sections;
        }

        /// <summary>
        /// Updates the section by its identifier.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <param name="replace">if set to <c>true</c> [replace].</param>
        /// <param name="updateStructure">if set to <c>true</c> [update structure].</param>
        /// <param name="updateParameterValues">if set to <c>true</c> [update parameter values].</param>
        private void UpdateSectionById(Section section, string id, string nodeName, bool replace = false, bool updateStructure = true, bool updateParameterValues = true)
        {
            /* read existing in the database */
            var existingSection = replace ? null : GetSectionById(id);

            // With replace the incoming section is stored as is and always counts as changed.
            var changed = replace;
            var mergedSection = replace ? section : MergeSection(existingSection, section, ref changed, updateStructure, updateParameterValues);

            // Nothing is stored, cached or reconfigured when the merge changed nothing.
            if (changed == false)
            {
                return;
            }

            using (var session = _persistence.OpenSession())
            {
                session.Store(mergedSection, id);
                session.SaveChanges();
            }

            // Reload
            _cache.Set(id, mergedSection, CachePolicy);

            // Reconfigure the plugins
            _sectionPlugins.GetOrAdd(section.Name, key => new ConcurrentDictionary<Guid, byte>()).
                Keys.Select(_pluginsManager.GetPlugin).
                Where(plugin => nodeName == null || plugin.Context.NodeName == nodeName).
                ForEach(plugin => ReconfigurePlugin(plugin));
        }

        #endregion

        private static string GetSectionId(string sectionName)
        {
            return SectionIdPrefix + sectionName;
        }

        private static string GetNodeSectionId(string sectionName, string nodeName)
        {
            // For example section "Db" on node "N1" gives "ConfigurationSections/Db/N1".
            return "{0}{1}/{2}".Fmt(SectionIdPrefix, sectionName, nodeName);
        }

        /// <summary>
        /// Merges newSection into existing in place and returns existing; when existing is null,
        /// newSection itself is returned. changed is only ever set, never cleared, so callers can
        /// chain merges. Nothing present only in existing is removed.
        /// </summary>
        private static Section MergeSection(Section existing, Section newSection, ref bool changed, bool updateStructure = true, bool updateParameterValues = true)
        {
            if (existing == null)
            {
                changed = true;
                return newSection;
            }

            // Update definition
            if (updateStructure && string.IsNullOrEmpty(newSection.Description) == false &&
                existing.Description != newSection.Description)
            {
                existing.Description = newSection.Description;
                changed = true;
            }

            foreach (var newParameter in newSection.Parameters)
            {
                var parameter = existing.Parameters.FirstOrDefault(s => s.Name == newParameter.Name);

                if (parameter != null)
                {
                    if (updateStructure)
                    {
                        if (!string.IsNullOrEmpty(newParameter.Description) &&
                            parameter.Description != newParameter.Description)
                        {
                            parameter.Description = newParameter.Description;
                            changed = true;
                        }

                        // A parameter whose type changed is replaced by the new definition. When
                        // values are not being updated, the old value is carried over if the new
                        // type accepts it, otherwise the new default stays.
                        if (parameter.GetType() != newParameter.GetType())
                        {
                            if (updateParameterValues == false)
                            {
                                try
                                {
                                    newParameter.ValueString = parameter.ValueString;
                                }
                                catch
                                {
                                }
                            }

                            existing.Parameters = existing.Parameters.AsList().WithRemove(parameter).WithAdd(newParameter);
                            changed = true;
                        }
                    }

                    if (updateParameterValues)
                    {
                        // Update value
                        if (newParameter.ValueString != null && parameter.ValueString != newParameter.ValueString)
                        {
                            parameter.ValueString = newParameter.ValueString;
                            changed = true;
                        }
                    }
                }
                else
                {
                    // Parameters unknown to the stored section are added only when structure
                    // updates are allowed.
                    if (updateStructure)
                    {
                        existing.Parameters = existing.Parameters.AsList().WithAdd(newParameter);
                        changed = true;
                    }
                }
            }

            foreach (var newSubSection in newSection.SubSections)
            {
                var subSection = existing.SubSections.FirstOrDefault(s => s.Name == newSubSection.Name);

                if (subSection != null)
                {
                    MergeSection(subSection, newSubSection, ref changed, updateStructure, updateParameterValues);
                }
                else
                {
                    if (updateStructure)
                    {
                        existing.SubSections = existing.SubSections.AsList().WithAdd(newSubSection);
                        changed = true;
                    }
                }
            }

            foreach (var newListSubsection in newSection.ListSubSections)
            {
                var listSubSection = existing.ListSubSections.FirstOrDefault(s => s.Name == newListSubsection.Name);

                if (listSubSection != null)
                {
                    MergeListSubSection(listSubSection, newListSubsection, ref changed, updateStructure, updateParameterValues);
                }
                else
                {
                    if (updateStructure)
                    {
                        existing.ListSubSections = existing.ListSubSections.AsList().WithAdd(newListSubsection);
                        changed = true;
                    }
                }
            }

            return existing;
        }

        /// <summary>
        /// Merges the template into the stored template and into every stored element, then merges
        /// element values by position. A null InternalElements on the incoming list leaves the
        /// stored elements alone.
        /// </summary>
        private static void MergeListSubSection(ListSection existing, ListSection newSection, ref bool changed, bool updateStructure, bool updateParameterValues)
        {
            var shouldUpdateInternalElements = updateParameterValues && newSection.InternalElements != null;
            var newInternalElements = newSection.InternalElements ?? new List<Section>();
            var existingInternalElements = existing.InternalElements ?? new List<Section>();

            // A shorter incoming list truncates the stored one. For example 5 stored and 3
            // incoming keeps the first 3.
            if (shouldUpdateInternalElements && newInternalElements.Count < existingInternalElements.Count)
            {
                // Remove if there is not enough new elements
                existing.InternalElements = existingInternalElements.Take(newInternalElements.Count).ToList();
                changed = true;
            }

            if (updateStructure)
            {
                // Update template
                if (string.IsNullOrEmpty(newSection.Description) == false && existing.Description != newSection.Description)
                {
                    existing.Description = newSection.Description;
                    changed = true;
                }

                // Template changes are structure only; stored values in the template and elements
                // are kept.
                MergeSection(existing.Template, newSection.Template, ref changed, updateParameterValues: false);

                foreach (var internalElement in existingInternalElements)
                {
                    MergeSection(internalElement, newSection.Template, ref changed, updateParameterValues: false);
                }
            }

            if (shouldUpdateInternalElements)
            {
                // Update values (internal elements)
                var limit = Math.Min(existingInternalElements.Count, newInternalElements.Count);
                for (var i = 0; i < limit; i++)
                {
                    MergeSection(existingInternalElements[i], newInternalElements[i], ref changed, updateStructure: false);
                }

                // Add internal elements if necessary
                if (newInternalElements.Count > existingInternalElements.Count)
                {
                    changed = true;
                    for (var i = limit; i < newInternalElements.Count; i++)
                    {
                        // Extra incoming elements are appended through existing.Add() and then
                        // filled from the incoming element.
                        MergeSection(existing.Add(), newInternalElements[i], ref changed, updateStructure: false);
                    }
                }
            }
        }

        private Section GetSectionById(string id)
        {
            /* Try from cache */
            var cacheSection = (Section)_cache.Get(id);

            // Cached sections are shared instances; callers that modify one without cloning also
            // change the cache.
            if (cacheSection != null)
            {
                return cacheSection;
            }

            Section persistenceSection;
            using (var session = _persistence.OpenSession())
            {
                persistenceSection = session.Load<Section>(id);
            }

            /* Try from persistence, and put on cache */
            if (persistenceSection != null)
            {
                // Missing ids are not cached, so every lookup of an absent section hits the store.
                _cache.Set(id, persistenceSection, CachePolicy);
                return persistenceSection;
            }

            // Unsuccessful to find id
            return null;
        }

        private void PluginLoading(PluginInstance instance)
        {
            ReconfigurePlugin(instance);
        }

        private void ReconfigurePlugin(PluginInstance instance)
        {
            if (ShouldNotBeReconfigured(instance))
            {
                return;
            }

            string[] sections;
            if (!_pluginSections.TryGetValue(instance.Id, out sections) || sections.Length == 0)
            {
                return;
            }

            // Sections with no stored copy are left out of the array handed to the plugin.
            var globalSections = sections.Select(ReadSection).Where(a => a != null).ToArray();

            if (instance.Context.Node != null)
            {
                for (var index = 0; index < globalSections.Length; index++)
                {
                    var globalSection = globalSections[index];
                    var nodeName = instance.Context.Node.Name;
                    var specificNodeSection = ReadNodeSection(globalSection.Name, nodeName);

                    if (specificNodeSection != null)
                    {
                        var changed = false;
                        // The global section is cloned so the node override does not alter the
                        // cached global section. Only values are taken from the node section,
                        // never structure.
                        var effectiveSection = MergeSection(globalSection.Clone(), specificNodeSection, ref changed, updateStructure: false);
                        globalSections[index] = effectiveSection;
                    }
                }
            }

            instance.Plugin.Configure(globalSections);
        }

        private static bool ShouldNotBeReconfigured(PluginInstance instance)
        {
            return
                instance.State == PluginState.Stopped ||
                instance.State == PluginState.Faulted ||
                instance.State == PluginState.Zombie;
        }

        private void RegisterConfigurationSections(PluginInstance instance)
        {
            // Plugins that declare no sections are not tracked at all.
            var sections = instance.Plugin.ConfigurationSections.ToList();

            if (sections.Any() == false)
            {
                return;
            }

            // Save configuration sections name
            _pluginSections[instance.Id] = sections.Select(a => a.Name).ToArray();

            foreach (var section in sections)
            {
                // Keep the plugin id that registers the section name
                _sectionPlugins.GetOrAdd(section.Name, key => new ConcurrentDictionary<Guid, byte>()).TryAdd(instance.Id, default(byte));

                /* Try to load it from persistence, and if the given description is different, update it */
                UpdateSection(section, updateParameterValues: false);

                if (instance.Context.NodeName != null)
                {
                    // A node copy is kept in step with the same definition.
                    UpdateNodeSection(section, instance.Context.NodeName, updateParameterValues: false);
                }
            }
        }

        #region Implementation of IResolverProvider

        /// <summary>
        /// Only IConfigurationManager is served; every other type yields null.
        /// </summary>
        public T Resolve<T>(Guid pluginId, string key = null) where T : class
        {
            if (typeof(T) == typeof(IConfigurationManager))
            {
                return (T)(object)this;
            }

            return null;
        }

        #endregion
    }
}
