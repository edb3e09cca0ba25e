/*
 * Hands out channel managers for any service type T that is a class.
 */
namespace ZaldeVio.Framework.Microkernel.Network.ServiceMgr
{
    public interface IPluginServiceResolver
    {
        IChannelManager<T> CreateChannel<T>() where T : class;
    }
}
