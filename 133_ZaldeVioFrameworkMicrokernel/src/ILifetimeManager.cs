using System;

namespace ZaldeVio.Framework.Microkernel
{
    /// <summary>
    /// Manages the lifetime of remote singletons and stateful instances.
    /// </summary>
    public interface ILifetimeManager
    {
        /// <summary>
        /// Registers a stateful object.
        /// </summary>
        /// <param name="pluginId">The plugin identifier.</param>
        /// <param name="obj">The object.</param>
        void RegisterInstance(Guid pluginId, MarshalByRefObject obj);

        /// <summary>
        /// Disconnects all singletons and stateful objects associated with the plugin ID.
        /// </summary>
        /// <param name="pluginId">The plugin identifier.</param>
        void DisconnectInstances(Guid pluginId);
    }
}
