/*
 * Returns T proxies: client side from a channel manager, host side from a service.
 */
using System.ServiceModel;

namespace ZaldeVio.Framework.Microkernel.Network.ServiceMgr
{
    public interface IServiceProxyFactory
    {
        T GetServiceClientProxy<T>(IChannelManager<T> channelManager);

        T GetServiceHostProxy<T>(T service);
    }
}
