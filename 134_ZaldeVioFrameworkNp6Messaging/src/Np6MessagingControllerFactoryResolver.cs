/*
 * Hands each plugin its own messaging controller factory. Resolve answers only requests for
 * INp6MessagingControllerFactory and caches one factory per plugin id. The plugin crash and unload
 * event subscriptions are created lazily through a Lazy. When a plugin crashes or unloads, its
 * cached factory is removed and disposed. Dispose removes the event subscriptions only if they
 * were created.
 */
namespace ZaldeVio.Framework.Np6Messaging
{
    using System;
    using System.Collections.Concurrent;
    using System.ComponentModel.Composition;
    using ZaldeVio.Framework.Extensions;
    using Logging;
    using Microkernel.DependencyResolver;
    using Microkernel.Plugins;
    using Microkernel.Utility;
    using Tracing;

    [Export(typeof (IResolverProvider))]
    public class Np6MessagingControllerFactoryResolver : IResolverProvider
    {
        /// <summary>
        /// Lazy's default thread-safe mode runs CreateEventSubscriptions at most once, even when
        /// Resolve is called concurrently.
        /// </summary>
        private readonly Lazy<IDisposable> _lazySubscriptions;
        private readonly ConcurrentDictionary<Guid, PluginNp6MessagingControllerFactory> _resolvedFactories;

        public Np6MessagingControllerFactoryResolver()
        {
            _lazySubscriptions = new Lazy<IDisposable>(CreateEventSubscriptions);
            _resolvedFactories = new ConcurrentDictionary<Guid, PluginNp6MessagingControllerFactory>();
        }

        [Import]
        public ITrace Trace { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IPluginsManager PluginsManager { get; set; }

        private ConcurrentDictionary<Guid, PluginNp6MessagingControllerFactory> ResolvedFactories
        {
            get { return _resolvedFactories; }
        }

        public T Resolve<T>(Guid pluginId, string key = null) where T : class
        {
            if (typeof (T) != typeof (INp6MessagingControllerFactory))
                return default(T);
            _lazySubscriptions.Initialize();
            // GetOrAdd stores and returns one factory per plugin id. Repeated calls for the same
            // id get the same instance.
            return ResolvedFactories.GetOrAdd(pluginId, CreateFactory) as T;
        }

        /// <summary>
        /// Cached factories are not disposed here, only the event subscriptions.
        /// </summary>
        public void Dispose()
        {
            if (_lazySubscriptions.IsValueCreated)
            {
                _lazySubscriptions.Value.Dispose();
            }
        }

        private void UnsubscribeFromEvents()
        {
            PluginsManager.PluginCrashed -= TryRemoveResolvedFactory;
            PluginsManager.PluginUnloaded -= TryRemoveResolvedFactory;
        }

        private IDisposable CreateEventSubscriptions()
        {
            PluginsManager.PluginCrashed += TryRemoveResolvedFactory;
            PluginsManager.PluginUnloaded += TryRemoveResolvedFactory;
            // The returned disposable detaches the same two handlers that were attached here.
            return new AnonymousDisposable(UnsubscribeFromEvents);
        }

        /// <summary>
        /// TryRemove succeeds for only one caller, so a plugin that both crashes and unloads has
        /// its factory disposed at most once.
        /// </summary>
        private void TryRemoveResolvedFactory(PluginInstance pluginInstance)
        {
            PluginNp6MessagingControllerFactory ret;
            if (ResolvedFactories.TryRemove(pluginInstance.Id, out ret))
            {
                Logger.WriteDebug(string.Format("Disposing factory for plugin '{0}' on node '{1}'.", pluginInstance.Descriptor.ShortName, pluginInstance.Context.NodeName));
                ret.Dispose();
            }
        }

        private PluginNp6MessagingControllerFactory CreateFactory(Guid guid)
        {
            return new PluginNp6MessagingControllerFactory(Trace, Logger);
        }
    }
}
