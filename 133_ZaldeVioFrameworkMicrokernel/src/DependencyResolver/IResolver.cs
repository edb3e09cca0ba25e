using System;

namespace ZaldeVio.Framework.Microkernel.DependencyResolver
{
    /// <summary>
    /// Resolves an instance for a plugin by type name and optional key.
    /// </summary>
    public interface IResolver
    {
        /// <summary>
        /// Tries to resolve.
        /// </summary>
        /// <param name="pluginId">The plugin identifier.</param>
        /// <param name="typeName">Name of the type.</param>
        /// <param name="key">The key.</param>
        object TryResolve(Guid pluginId, string typeName, string key = null);
    }
}
