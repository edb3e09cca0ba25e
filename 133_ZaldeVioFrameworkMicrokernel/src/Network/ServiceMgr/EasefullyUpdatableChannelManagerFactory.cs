/*
 * MEF-exported factory that gives each caller a new EasefullyUpdatableChannelManager, built from
 * its imported logger, service manager, channel factory and microkernel service plus the caller's
 * routing filter.
 */
using System;
using System.ComponentModel.Composition;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Framework.Microkernel.Network.ServiceMgr
{
    [Serializable]
    [Export(typeof(IChannelManagerFactory))]
    [Export(typeof(EasefullyUpdatableChannelManagerFactory))]
    public class EasefullyUpdatableChannelManagerFactory : IChannelManagerFactory
    {
        public EasefullyUpdatableChannelManagerFactory()
        {
            // Until composition sets Logger, managers created here get the empty logger rather
            // than null.
            Logger = EmptyLogger.Instance;
        }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IServiceManager ServiceManager { get; set; }

        [Import]
        public IChannelFactory ChannelFactory { get; set; }

        [Import]
        public IMicrokernelService MicrokernelService { get; set; }
        
        public IChannelManager<T> CreateNew<T>(ServiceRoutingFilter serviceRoutingFilter) where T : class
        {
            // Each call builds a separate manager with its own cached channel and its own lazily
            // created topology subscription, which is released only when that manager is disposed.
            return new EasefullyUpdatableChannelManager<T>(
                Logger, ServiceManager, ChannelFactory, MicrokernelService, serviceRoutingFilter);
        }
    }
}
