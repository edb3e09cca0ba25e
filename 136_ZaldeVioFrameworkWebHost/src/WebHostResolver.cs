/*
 * Resolver provider that handles only IWebHostService requests, creating a PluginWebHostService
 * from the plugin's descriptor and context.
 */
using System;
using System.ComponentModel.Composition;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Microkernel.DependencyResolver;
using ZaldeVio.Framework.Microkernel.Plugins;

namespace ZaldeVio.Framework.WebHost
{
    /// <summary>
    /// Resolves <see cref="IWebHostService"/> implementations.
    /// </summary>
    [Serializable]
    [Export(typeof(IResolverProvider))]
    internal class WebHostResolver : IResolverProvider
    {
        [Import]
        internal ISystemProperties SystemProperties { get; set; }

        [Import]
        internal IPluginsManager PluginsManager { get; set; }

        public T Resolve<T>(Guid pluginId, string key = null) where T : class
        {
            // Any other requested type yields null.
            if (typeof(T) != typeof(IWebHostService))
            {
                return null;
            }

            var pluginInstance = PluginsManager.GetPlugin(pluginId);
            // A new service is built on every call and nothing is cached, so each call gives a
            // separate server host.
            IWebHostService service = new PluginWebHostService(
                pluginId,
                pluginInstance.Descriptor,
                pluginInstance.Context,
                SystemProperties,
                PluginsManager);

            return service as T;
        }
    }
}
