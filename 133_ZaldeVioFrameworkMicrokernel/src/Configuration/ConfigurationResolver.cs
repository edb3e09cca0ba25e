/*
 * Turns a type name into a cached configuration section. Names of ConfigurationSectionHolder types
 * yield one shared instance per type, built through its public parameterless constructor. Names of
 * IConfigurationResolver types yield this resolver itself. TryResolve picks the case, and
 * ResolvedSections keeps every section built so far, which ResolvedConfigurationSections exposes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Reflection;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Microkernel.Configuration.Extensions;
using ZaldeVio.Framework.Microkernel.DependencyResolver;

namespace ZaldeVio.Framework.Microkernel.Configuration
{
    /// <summary>
    /// Resolves types that implement <see cref="ConfigurationSectionHolder"/> by calling it's default constructor.
    /// </summary>
    [Serializable]
    [Export(typeof(IResolver))]
    public class ConfigurationResolver : IResolver, IConfigurationResolver
    {
        /// <summary>
        /// Keyed by the concrete section type. A failed construction adds no entry, so the next
        /// request for that type tries again.
        /// </summary>
        private readonly ConcurrentDictionary<Type, ConfigurationSectionHolder>
            _resolvedSections = new ConcurrentDictionary<Type, ConfigurationSectionHolder>();

        private const string MissingParameterlessConstructorMessage
            = "The type '{0}' should have a parameterless constructor, but none was found.";

        /// <summary>
        /// Resolved configuration types with their corresponding instances, cached in dictionary.
        /// </summary>
        private ConcurrentDictionary<Type, ConfigurationSectionHolder> ResolvedSections
        {
            get { return _resolvedSections; }
        }

        public IEnumerable<ConfigurationSectionHolder> ResolvedConfigurationSections
        {
            get { return this.ResolvedSections.Values; }
        }
        public object TryResolve(Guid pluginId, string typeName, string key = null)
        {
            Type type = AppDomain.CurrentDomain.GetType(typeName);
            // An unknown name gives a null type, which IsAssignableFrom rejects, so the method
            // falls through to return null.
            if (typeof(ConfigurationSectionHolder).IsAssignableFrom(type))
            {
                // When several requests for a new type arrive at once, the factory may run more
                // than once, but only one instance is stored and returned to every caller.
                return this.ResolvedSections.GetOrAdd(type, CreateConfigurationFromType);
            }

            if (typeof(IConfigurationResolver).IsAssignableFrom(type))
            {
                return this;
            }

            return null;
        }

        private static ConfigurationSectionHolder CreateConfigurationFromType(Type type)
        {
            // Only public instance constructors that take no arguments match here.
            var parameterlessConstructorInfo = type.GetConstructor(Type.EmptyTypes);
            if (parameterlessConstructorInfo == null)
            {
                throw new MissingMethodException(
                    MissingParameterlessConstructorMessage.Fmt(type.FullName));
            }

            return (ConfigurationSectionHolder) parameterlessConstructorInfo.Invoke(null);
        }
    }
}
