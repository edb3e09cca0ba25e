using System;

namespace ZaldeVio.Framework.Microkernel.Network.ServiceMgr
{
    /// <summary>
    /// Creates a plugin-scoped resolver from a plugin id; ServiceManagerResolver calls it once for
    /// each plugin it sees.
    /// </summary>
    public interface IPluginServiceResolverFactory
    {
        /// <summary>
        /// Creates a <see cref="IPluginServiceResolver"/> instance optimized for and restricted to operate inside
        /// a specific plugin scope.
        /// </summary>
        /// <param name="pluginId">The unique plugin ID as retrieved by IPluginsManager.Load().</param>
        /// <returns>
        /// A <see cref="IPluginServiceResolver"/> instance optimized for and restricted to operate inside
        /// a specific plugin scope.
        /// </returns>
        IPluginServiceResolver CreateNew(Guid pluginId);
    }
}
