/*
 * Creates a new startup plugin lifecycle builder.
 */
namespace ZaldeVio.Framework.Microkernel.Plugins
{
    public interface IStartupPluginLifecycleBuilderFactory
    {
        IStartupPluginLifecycleBuilder CreateNew();
    }
}
