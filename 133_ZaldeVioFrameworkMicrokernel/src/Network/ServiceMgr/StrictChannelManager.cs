using System.Threading;
using ZaldeVio.Framework.Exceptions;

namespace ZaldeVio.Framework.Microkernel.Network.ServiceMgr
{
    /// <summary>
    /// Channel manager that resolves the endpoint once and keeps that channel until Reset; it does
    /// not react to topology changes.
    /// </summary>
    public class StrictChannelManager<T> : ChannelManagerBase<T> where T : class
    {
        private readonly IServiceManager _serviceManager;
        private readonly IChannelFactory _channelFactory;
        private readonly ServiceRoutingFilter _serviceRoutingFilter;

        private T _currentChannel;

        public StrictChannelManager(
            IServiceManager serviceManager,
            IChannelFactory channelFactory,
            ServiceRoutingFilter serviceRoutingFilter)
        {
            _serviceManager = serviceManager;
            _channelFactory = channelFactory;
            _serviceRoutingFilter = serviceRoutingFilter;
        }

        public override T CurrentChannel {
            get {
                // CompareExchange with null against null is used as an atomic read of the field.
                var prevChannel = Interlocked.CompareExchange(ref _currentChannel, default(T), default(T));

                if (prevChannel != null) {
                    return EnsureOpened(prevChannel);
                }

                // This uses GetHttpEndpoint, whereas the updatable manager uses
                // GetHttpEndpointEase.
                var address = ServiceManager.GetHttpEndpoint(typeof(T).FullName, ServiceRoutingFilter);

                if (address == null) {
                    throw new ServiceNotFoundException(typeof(T));
                }

                var newChannel = ChannelFactory.CreateChannel<T>(address);
                var usedChannel = Interlocked.CompareExchange(ref _currentChannel, newChannel, null);

                if (usedChannel == null) {
                    return EnsureOpened(newChannel);
                }

                // Another thread won the race to store a channel, so the one built here is closed
                // and the winner is returned.
                Close(newChannel);

                return EnsureOpened(usedChannel);
            }
        }

        /// <summary>
        /// Gets the service manager instance used by this object.
        /// </summary>
        public IServiceManager ServiceManager {
            get { return _serviceManager; }
        }

        /// <summary>
        /// Gets the WCF channel factory instance used by this object.
        /// </summary>
        public IChannelFactory ChannelFactory {
            get { return _channelFactory; }
        }

        /// <summary>
        /// Gets the service routing filter used to determine the current service instance.
        /// </summary>
        public ServiceRoutingFilter ServiceRoutingFilter {
            get { return _serviceRoutingFilter; }
        }

        /// <summary>
        /// Sets the current service channel to <c>null</c> so that the next call to <see 
        /// cref="CurrentChannel"/> will create a new instance.
        /// </summary>
        public override void Reset()
        {
            var channel = Interlocked.Exchange(ref _currentChannel, default(T));

            if (channel != null) {
                Close(channel);
            }
        }
    }
}
