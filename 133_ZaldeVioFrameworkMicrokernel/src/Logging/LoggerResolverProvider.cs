/*
 * Builds the logger a plugin receives through dependency resolution: a request for ILogger looks
 * up the plugin by id and wraps the shared microkernel logger in a PluginLogger, together with the
 * plugin's descriptor and its log table keyed by log id. A request for any other type yields null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.DependencyResolver;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.Microkernel.Telemetry;

namespace ZaldeVio.Framework.Microkernel.Logging
{
    [Export(typeof(IResolverProvider))]
    public class LoggerResolverProvider : IResolverProvider
    {
        [Import]
        public IPluginsManager PluginsManager { get; set; }

        [Import]
        public IMicrokernelLogger Logger { get; set; }

        [Import]
        public IMicrokernelTelemetry MicrokernelTelemetry { get; set; }

        /// <summary>
        ///     resolves the import and return instance of plugin logger for the specified plugin id
        /// </summary>
        public T Resolve<T>(Guid pluginId, string key = null) where T : class
        {
            if (typeof(T) != typeof(ILogger))
            {
                return null;
            }

            PluginInstance pluginInstance = PluginsManager.GetPlugin(pluginId);
            // ToDictionary throws if two descriptors in the plugin's LogTable share an Id, so each
            // plugin log id must be unique.
            Dictionary<int, LogDescriptor> descriptorTable = pluginInstance.Plugin.LogTable.ToDictionary(descriptor => descriptor.Id);
            return new PluginLogger(Logger, pluginInstance.Descriptor, descriptorTable) as T;
        }
    }
}
