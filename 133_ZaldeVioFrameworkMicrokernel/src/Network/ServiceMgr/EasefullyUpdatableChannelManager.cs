using System;
using System.Threading;
using ZaldeVio.Framework.Exceptions;
using ZaldeVio.Framework.Extensions;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.Utility;

namespace ZaldeVio.Framework.Microkernel.Network.ServiceMgr
{
    /// <summary>
    /// Channel manager that follows topology changes: it subscribes to service and remote instance
    /// events and swaps the cached channel when the best endpoint moves.
    /// </summary>
    public class EasefullyUpdatableChannelManager<T> : ChannelManagerBase<T>, IDisposable where T : class
    {
        private readonly ILogger _logger;
        private readonly IServiceManager _serviceManager;
        private readonly IChannelFactory _channelFactory;
        private readonly IMicrokernelService _microkernelService;
        private readonly ServiceRoutingFilter _serviceRoutingFilter;
        
        private readonly Lazy<IDisposable> _lazyTopologyChangesSubscription;
        private T _currentChannel;
        private Uri _currentEndpoint;

        public EasefullyUpdatableChannelManager(
            ILogger logger, 
            IServiceManager serviceManager,
            IChannelFactory channelFactory,
            IMicrokernelService microkernelService,
            ServiceRoutingFilter serviceRoutingFilter)
        {
            _logger = logger;
            _serviceManager = serviceManager;
            _channelFactory = channelFactory;
            _microkernelService = microkernelService;
            _serviceRoutingFilter = serviceRoutingFilter;

            // Subscription is deferred until the first channel is requested, so a manager that is
            // never used registers no event handlers.
            _lazyTopologyChangesSubscription = new Lazy<IDisposable>(SubscribeToTopologyChanges);
        }

        public override T CurrentChannel {
            get { 
                // CompareExchange with null against null is used as an atomic read of the field.
                var channel = Interlocked.CompareExchange(ref _currentChannel, default(T), default(T));

                if (channel != null) {
                    return EnsureOpened(channel);
                }

                // Subscribe before resolving the endpoint, so a topology change that happens right
                // after the lookup still triggers an update.
                _lazyTopologyChangesSubscription.Initialize();

                var serviceEndpoint = GetServiceEndpoint();

                if (serviceEndpoint == null) {
                    // Thrown when the routing filter matches no running instance of the contract.
                    throw new ServiceNotFoundException(typeof(T));
                }

                // Stores this endpoint only if none is known yet; if an update already stored one,
                // that endpoint is used instead.
                var lastEndpoint = Interlocked.CompareExchange(ref _currentEndpoint, serviceEndpoint, null);
                var newChannel = ChannelFactory.CreateChannel<T>(lastEndpoint ?? serviceEndpoint);

                // If another thread stored a channel first, that channel is returned and the one
                // built here is left unused.
                channel = Interlocked.CompareExchange(ref _currentChannel, newChannel, null) ?? newChannel;

                return EnsureOpened(channel);
            }
        }

        /// <summary>
        /// Gets the logger instance used by this object.
        /// </summary>
        public ILogger Logger {
            get { return _logger; }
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
        /// Gets the Microkernel service instance used by this object.
        /// </summary>
        public IMicrokernelService MicrokernelService {
            get { return _microkernelService; }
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
            // Exchange ensures that a given channel is closed by only one caller.
            var channel = Interlocked.Exchange(ref _currentChannel, default(T));

            if (channel != null) {
                Close(channel);
            }
        }

        /// <summary>
        /// Removes the topology event handlers, but only if a subscription was ever made; the
        /// current channel is not closed here.
        /// </summary>
        public void Dispose() {
            if (_lazyTopologyChangesSubscription.IsValueCreated) {
                _lazyTopologyChangesSubscription.Value.Dispose();
            }
        }
 
        /// <summary>
        /// Provides the WCF endpoint where the current service instance is running at.
        /// </summary>
        private Uri GetServiceEndpoint()
        {
            return ServiceManager.GetHttpEndpointEase(
                typeof(T).FullName, 
                ServiceRoutingFilter);
        }

        /// <summary>
        /// Synchronizes the current channel with the latest service status; to be called whenever the topology changes.
        /// </summary>
        private void UpdateCurrentChannel()
        {
            var newEndpoint = GetServiceEndpoint();
            // The endpoint is stored even when it is null, so a service that disappears is
            // recorded as gone.
            var prevEndpoint = Interlocked.Exchange(ref _currentEndpoint, newEndpoint);

            // Intentionally don't compare with the current channel so it's not 
            // created yet if not already created, see CurrentChannel.
            if (newEndpoint == prevEndpoint) {
                return;
            }

            Logger.WriteDebug(
                "Most suitable '{0}' service instance for filter '{1}' is now located at '{2}' (was previously located at '{3}')." 
                    .Fmt(typeof(T), ServiceRoutingFilter, newEndpoint, prevEndpoint));

            // A null endpoint leaves no channel, so the next CurrentChannel call looks the service
            // up again and throws if it is still missing.
            var newChannel = (
                    newEndpoint == null 
                        ? null 
                        : ChannelFactory.CreateChannel<T>(newEndpoint));

            // The old channel is swapped out before it is closed, so readers never get a channel
            // that has already been closed.
            var prevChannel = Interlocked.Exchange(ref _currentChannel, newChannel);

            if (prevChannel != null) {
                Close(prevChannel);
            }
        }

        private void UpdateCurrentChannel(RemoteInstance remoteInstance) {
            UpdateCurrentChannel();
        }

        private void UpdateCurrentChannel(object sender, ServiceChangedEventArgs args) {
            UpdateCurrentChannel();
        }

        private IDisposable SubscribeToTopologyChanges()
        {
            // The handlers are wrapped so that the exact same delegate can be detached again when
            // the subscription is disposed.
            var onServiceChanged = DelegateWrapper.Wrap<object, ServiceChangedEventArgs>(UpdateCurrentChannel);
            var onRemoteInstanceModified = DelegateWrapper.Wrap<RemoteInstance>(UpdateCurrentChannel);

            ServiceManager.ServiceChanged += onServiceChanged.Handle;

            MicrokernelService.RemoteInstanceModified += onRemoteInstanceModified.Handle;
            
            // Disposing the returned object detaches both handlers and then disposes the wrappers.
            return new AnonymousDisposable(() =>
            {
                using (onServiceChanged)
                using (onRemoteInstanceModified)
                {
                    ServiceManager.ServiceChanged -= onServiceChanged.Handle;
                    MicrokernelService.RemoteInstanceModified -= onRemoteInstanceModified.Handle;
                }
            });
        }
    }
}
