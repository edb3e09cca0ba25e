/*
 * Creates a plugin descriptor cache for a given folder path.
 */
namespace ZaldeVio.Framework.Microkernel.Plugins
{
    public interface IPluginDescriptorCacheFactory
    {
        IPluginDescriptorCache Create(string folder);
    }
}
