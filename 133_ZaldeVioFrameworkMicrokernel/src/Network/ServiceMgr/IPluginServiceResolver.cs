using System;
using ZaldeVio.Framework.Microkernel.Plugins;

namespace ZaldeVio.Framework.Microkernel.Network.ServiceMgr
{
    /// <summary>
    /// Resolves service instances and their channels within the scope of a specific plugin.
    /// </summary>
    public interface IPluginServiceResolver
    {
        /// <summary>
        /// Gets the unique ID of the plugin this object is reserved for.
        /// </summary>
        Guid PluginId { get; }
        
        /// <summary>
        /// Gets the plugin manager instance used by this object.
        /// </summary>
        IPluginsManager PluginsManager { get; } 

        /// <summary>
        /// Gets the channel manager factory instance uses by this object.
        /// </summary>
        IChannelManagerFactory ChannelManagerFactory { get; }

        /// <summary>
        /// Creates a channel for the given service contract type <see cref="T"/> with service routing specified
        /// as per the configuration of the plugin.
        /// </summary>
        /// <typeparam name="T">The service contract type to resolve a communication channel for.</typeparam>
        /// <returns>A channel to the most suitable service type <see cref="T"/> instance.</returns>
        /// <exception cref="InvalidOperationException">The configuration of the current plugin is invalid.</exception>
        /// <exception cref="OperationCanceledException">No service instance could be found.</exception>
        IChannelManager<T> CreateChannel<T>() where T : class;
    }
}
