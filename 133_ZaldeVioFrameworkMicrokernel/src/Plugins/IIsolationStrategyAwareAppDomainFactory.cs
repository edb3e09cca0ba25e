
/*
 * Creates an app domain wrapper for a given plugin instance.
 */
namespace ZaldeVio.Framework.Microkernel.Plugins
{
    public interface IIsolationStrategyAwareAppDomainFactory
    {
        IAppDomainWrapper CreateNew(PluginInstance instance);
    }
}
