/*
 * Plugin states; Uncreated is first, so it is the default, zero.
 */
namespace ZaldeVio.Framework.Microkernel.Plugins
{
    public enum PluginState
    {
        Uncreated,
        Created,
        Resolved,
        Prepared,
        Loaded,
        Started,
        Stopped,
        Faulted,
        Zombie,
        Repairing,
        Unloading,
    }
}
