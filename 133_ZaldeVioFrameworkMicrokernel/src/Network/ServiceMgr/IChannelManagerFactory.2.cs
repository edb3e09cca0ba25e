/*
 * Builds a channel manager for reference type T from a service routing filter.
 */
namespace ZaldeVio.Framework.Microkernel.Network.ServiceMgr
{
    public interface IChannelManagerFactory
    {
        IChannelManager<T> CreateNew<T>(ServiceRoutingFilter serviceRoutingFilter) where T : class;
    }
}
