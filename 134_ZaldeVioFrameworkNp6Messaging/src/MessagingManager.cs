namespace ZaldeVio.Framework.Np6Messaging
{
    using System;
    using System.ComponentModel.Composition;
    using Logging;
    using Microkernel.DependencyResolver;
    using ZaldeVio.Framework.InternalServices;
    using Tracing;

    /// <summary>
    ///     Provides access to the Np6 Messaging manager.
    ///     Use this tool to enhance ZaldeVio plug-ins by adding Np6Messaging capabilities.
    /// </summary>
    [Export(typeof (IResolverProvider))]
    public class MessagingManager : IResolverProvider
    {
        /// <summary>
        /// Shared by every plug-in that resolves through this provider; created on first resolve
        /// and disposed only by Dispose.
        /// </summary>
        private INp6MessagingController _controller;

        /// <summary>
        /// Parameterless constructor for MEF; Trace starts as EmptyTrace until an import replaces
        /// it.
        /// </summary>
        public MessagingManager()
        {
            Trace = EmptyTrace.Instance;
        }

        /// <summary>
        ///     Provides access to the Np6 Messaging manager.
        ///     Use this tool to enhance ZaldeVio plug-ins by adding Np6Messaging capabilities.
        /// </summary>
        /// <param name="systemProperties"><inheritdoc cref="ISystemProperties" /></param>
        public MessagingManager(ISystemProperties systemProperties)
        {
            // Trace starts as EmptyTrace here until MEF imports it.
            Trace = EmptyTrace.Instance;
            SystemProperties = systemProperties;
        }

        [Import]
        private ISystemProperties SystemProperties { get; set; }

        /// <summary>
        ///     Use this property to specify the implementation of <see cref="ITrace" />.
        ///     By default the value is set to <see cref="EmptyTrace" />.
        /// </summary>
        [Import]
        public ITrace Trace { get; set; }

        /// <summary>
        /// EmptyLogger is the default until MEF assigns the imported logger.
        /// </summary>
        [Import] private ILogger _log = new EmptyLogger();

        /// <inheritdoc />
        public void Dispose()
        {
            // Disposing twice is harmless because the field is cleared afterwards.
            if (_controller != null)
            {
                _controller.Dispose();
            }
            _controller = null;
        }

        /// <summary>
        ///     Gets the instance of <see cref="INp6MessagingController" />
        /// </summary>
        /// <typeparam name="T">Should be of type <see cref="INp6MessagingController" />.</typeparam>
        /// <param name="pluginId">
        ///     <inheritdoc cref="IResolverProvider.Resolve{T}" />
        /// </param>
        /// <param name="key">
        ///     <inheritdoc cref="IResolverProvider.Resolve{T}" />
        /// </param>
        /// <returns>an instance of <see cref="INp6MessagingController" />.</returns>
        public T Resolve<T>(Guid pluginId, string key = null) where T : class
        {
            // Any other requested type yields null, so the host can try other providers.
            if (typeof (T) != typeof (INp6MessagingController))
                return default(T);

            // The shared controller is created lazily with the logger and trace that are current
            // on the first call.
            if (_controller == null)
            {
                _controller = new Np6MessagingController(_log, Trace);
            }
            // Each call returns a new wrapper around the same shared controller.
            return new PluginMessagingController(_controller) as T;
        }
    }
}
