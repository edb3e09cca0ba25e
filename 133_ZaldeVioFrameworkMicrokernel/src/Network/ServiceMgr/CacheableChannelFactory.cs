using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Runtime.Caching;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Threading;
using ZaldeVio.Framework.Common.Network;
using ZaldeVio.Framework.Common.Network.WebHttpJson;
using ZaldeVio.Framework.Extensions;
using ZaldeVio.Framework.Microkernel.Plugins;

namespace ZaldeVio.Framework.Microkernel.Network.ServiceMgr
{
    /// <summary>
    /// Channel factories are cached per contract type, binding type and address, so repeated
    /// requests for the same endpoint reuse one opened factory instead of building and opening a
    /// new one each time.
    /// </summary>
    [Serializable]
    [Export(typeof (IChannelFactory))]
    public class CacheableChannelFactory : IChannelFactory
    {
        /// <summary>
        /// One shared policy: a factory that is not requested for five minutes drops out of the
        /// cache, and the next request for it builds and opens a fresh one.
        /// </summary>
        private static readonly CacheItemPolicy CacheItemPolicy = new CacheItemPolicy {SlidingExpiration = TimeSpan.FromMinutes(5)};

        /// <summary>
        /// The cache is excluded from serialization and rebuilt lazily on first use after
        /// deserialization.
        /// </summary>
        [NonSerialized]
        private MemoryCache _channelFactoryCache;

        public CacheableChannelFactory()
        {
            EndpointBehaviors = new IEndpointBehavior[0];
        }

        /// <summary>
        /// Returns or sets the list of endpoint behaviors composed from external plugins.
        /// </summary>
        [ImportMany]
        public IEndpointBehavior[] EndpointBehaviors { get; set; }

        private MemoryCache ChannelFactoryCache
        {
            get
            {
                // EnsureInitialized may run the creator on several threads at once, but only one
                // cache instance is ever published to the field.
                return LazyInitializer.EnsureInitialized(
                    ref _channelFactoryCache, 
                    CreateChannelFactoryCache);
            }
        }

        /// <summary>
        /// Creates a new channel from the given channel type <see cref="T"/> to a service endpoint located at <paramref name="uri"/>.
        /// </summary>
        /// <typeparam name="T">The type of service contract to create a new communication channel for.</typeparam>
        /// <param name="uri">The URI of the service endpoint to connect the channel to.</param>
        /// <returns>The newly created channel instance.</returns>
        public T CreateChannel<T>(Uri uri)
        {
            var address = new EndpointAddress(uri);
            var binding = Bindings.WebHttpBinding;

            try
            {
                return GetChannelFactory<T>(binding, address, false).CreateChannel(address);
            }
            catch (ObjectDisposedException)
            {
                // Under Mono a channel's Abort (also its Close before it was opened) disposes the inner channel
                // factory that every channel of its ChannelFactory shares, while the factory still reads Opened:
                // the dead factory is replaced in the cache.
                return GetChannelFactory<T>(binding, address, true).CreateChannel(address);
            }
        }

        private static MemoryCache CreateChannelFactoryCache()
        {
            return new MemoryCache("ServiceManager");
        }

        private ChannelFactory<T> CreateChannelFactory<T>(Binding binding, EndpointAddress address)
        {
            // Setting the address on the factory endpoint keeps the endpoint description complete
            // before behaviors are added and the factory is opened.
            var channelFactory = new ChannelFactory<T>(binding)
            {
                Endpoint = {Address = address}
            };

            var compositionContainer = PluginStaticData.Get<CompositionContainer>(PluginStaticData.PluginCompositionContainer);

            // The JSON behavior is appended only for WebHttpBinding; other bindings get only the
            // imported behaviors.
            var endpointBehaviors = binding is WebHttpBinding
                ? EndpointBehaviors.Concat(new[] {new WebHttpJsonBehavior()})
                : (IEnumerable<IEndpointBehavior>) EndpointBehaviors;

            foreach (var behavior in endpointBehaviors.Compose(compositionContainer))
            {
                channelFactory.Endpoint.Behaviors.Add(behavior);
            }

            // Behaviors must be added before Open; once the factory is opened, its endpoint
            // description is fixed.
            channelFactory.Open();

            return channelFactory;
        }

        private ChannelFactory<T> GetChannelFactory<T>(Binding binding, EndpointAddress address, bool replace)
        {
            // The address is part of the key, so each distinct URI gets its own factory and cache
            // entry.
            var cacheKey = "ChannelFactory/{0}/{1}/{2}".Fmt(typeof (T).FullName, binding.GetType().FullName, address);
            var factory = replace ? null : ChannelFactoryCache.Get(cacheKey) as ChannelFactory<T>;

            // Get followed by Set is not atomic, so two callers can both build a factory for the
            // same key; the later Set wins.
            if (factory == null)
            {
                factory = CreateChannelFactory<T>(binding, address);
                ChannelFactoryCache.Set(cacheKey, factory, CacheItemPolicy);
            }
            return factory;
        }
    }
}
