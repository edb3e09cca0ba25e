using System;

namespace ZaldeVio.Framework.Microkernel.DependencyResolver
{
    /// <summary>
    /// Source of instances for plugins; implementations return null for types they do not serve.
    /// </summary>
    public interface IResolverProvider
    {
        /// <summary>
        /// Resolves the instance by its type and key.
        /// </summary>
        /// <typeparam name="T">The instance type</typeparam>
        /// <param name="pluginId">The plugin identifier.</param>
        /// <param name="key">The key.</param>
        /// <returns>The instance or null if not found</returns>
        T Resolve<T>(Guid pluginId, string key = null) where T : class;
    }
}
