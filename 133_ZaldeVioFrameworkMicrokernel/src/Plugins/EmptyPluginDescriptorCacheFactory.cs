namespace ZaldeVio.Framework.Microkernel.Plugins
{
    /// <summary>
    /// Factory that creates empty plugin descriptor caches.
    /// </summary>
    public class EmptyPluginDescriptorCacheFactory : IPluginDescriptorCacheFactory
    {
        /// <summary>
        /// Gets the one instance of this factory.
        /// </summary>
        public static readonly IPluginDescriptorCacheFactory Instance = new EmptyPluginDescriptorCacheFactory();

        /// <summary>
        /// Gets the one empty plugin descriptor cache.
        /// </summary>
        public IPluginDescriptorCache Create(string folder)
        {
            // Every folder shares the same stateless empty cache.
            return EmptyPluginDescriptorCache.Instance;
        }
    }
}
