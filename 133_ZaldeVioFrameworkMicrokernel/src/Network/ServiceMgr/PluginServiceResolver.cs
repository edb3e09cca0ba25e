using System;
using ZaldeVio.Framework.Microkernel.Plugins;

namespace ZaldeVio.Framework.Microkernel.Network.ServiceMgr
{
    /// <summary>
    /// Resolves service instances and their channels within the scope of a specific plugin.
    /// </summary>
    public class PluginServiceResolver : IPluginServiceResolver
    {
        private readonly Guid _pluginId;
        private readonly IPluginsManager _pluginsManager;
        private readonly IChannelManagerFactory _channelManagerFactory;
        /// <summary>
        /// The filter is read from the plugin configuration only once, on first use, and then
        /// reused for every channel.
        /// </summary>
        private readonly Lazy<ServiceRoutingFilter> _lazyServiceRoutingFilter;

        /// <summary>
        /// Resolver bound to one plugin; every channel it creates uses that plugin's configured
        /// routing.
        /// </summary>
        public PluginServiceResolver(Guid pluginId, IPluginsManager pluginsManager, IChannelManagerFactory channelManagerFactory)
        {
            _pluginId = pluginId;
            _pluginsManager = pluginsManager;
            _channelManagerFactory = channelManagerFactory;
            _lazyServiceRoutingFilter = new Lazy<ServiceRoutingFilter>(GetServiceRoutingFilter);
        }

        /// <summary>
        /// Gets the unique ID of the plugin this object is reserved for.
        /// </summary>
        public Guid PluginId {
            get { return _pluginId; }
        } 

        /// <summary>
        /// Gets the plugin manager instance used by this object.
        /// </summary>
        public IPluginsManager PluginsManager {
            get { return _pluginsManager; }
        } 

        /// <summary>
        /// Gets the channel manager factory instance uses by this object.
        /// </summary>
        public IChannelManagerFactory ChannelManagerFactory {
            get { return _channelManagerFactory; }
        }

        private ServiceRoutingFilter ServiceRoutingFilter {
            get { return _lazyServiceRoutingFilter.Value; }
        }

        /// <summary>
        /// Creates a channel for the given service contract type <see cref="T"/> with service routing specified
        /// as per the configuration of the plugin.
        /// </summary>
        /// <typeparam name="T">The service contract type to resolve a communication channel for.</typeparam>
        /// <returns>A channel to the most suitable service type <see cref="T"/> instance.</returns>
        /// <exception cref="InvalidOperationException">The configuration of the current plugin is invalid.</exception>
        /// <exception cref="OperationCanceledException">No service instance could be found.</exception>
        public IChannelManager<T> CreateChannel<T>() where T : class {
            // Each call returns a new channel manager; managers are not cached here.
            return ChannelManagerFactory.CreateNew<T>(ServiceRoutingFilter);
        }

        /// <summary>
        /// Reads and returns filter values from the plugin configuration identified by <see cref="PluginId"/>.
        /// </summary>
        /// <returns>
        /// The service routing filter containing settings read from the plugin's configuration.
        /// </returns>
        private ServiceRoutingFilter GetServiceRoutingFilter() {
            // Plugin information is looked up when the filter is first needed, so the plugin must
            // be known to PluginsManager by then.
            var pluginContext = PluginsManager.GetPluginInfo(PluginId).Context;

            // Any of the three values may be unset; they are copied exactly as configured.
            return new ServiceRoutingFilter {
                InstanceName = pluginContext.InstanceName,
                NodeName = pluginContext.NodeName,
                ServiceLogicalName = pluginContext.ServiceLogicalName
            };
        }
    }
}
