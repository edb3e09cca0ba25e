/*
 * MEF-exported factory that creates a new StrictChannelManager on each call from its imported
 * service manager, its channel factory and the given routing filter.
 */
using System;
using System.ComponentModel.Composition;

namespace ZaldeVio.Framework.Microkernel.Network.ServiceMgr
{
    /// <summary>
    /// The second export under its own type lets importers such as ServiceManagerResolver request
    /// this factory specifically.
    /// </summary>
    [Serializable]
    [Export(typeof(IChannelManagerFactory))]
    [Export(typeof(StrictChannelManagerFactory))]
    public class StrictChannelManagerFactory : IChannelManagerFactory
    {
        [Import]
        public IServiceManager ServiceManager { get; set; }

        [Import]
        public IChannelFactory ChannelFactory { get; set; }
        
        public IChannelManager<T> CreateNew<T>(ServiceRoutingFilter serviceRoutingFilter) where T : class
        {
            return new StrictChannelManager<T>(ServiceManager, ChannelFactory, serviceRoutingFilter);
        }
    }
}
