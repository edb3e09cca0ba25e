namespace ZaldeVio.Plugin.SmartRouting
{
    using System;

    using ZaldeVio.Framework.Configuration;

    /// <summary>
    /// A cached value that is refreshed whenever its configuration source changes.
    /// </summary>
    public class CachedConfig<TVal> : IDisposable
    {
        private readonly Action<Action> _subscribe;

        private readonly Action _unsubscribe;

        private readonly Func<TVal> _initializer;

        private TVal _cached;

        private bool _initialized;

        /// <summary>
        /// Gets the cached value, initializing it on first access.
        /// </summary>
        public TVal Value
        {
            get
            {
                // After the first read, the value is only refreshed by the change callback, never
                // by this getter.
                if (_initialized)
                {
                    return _cached;
                }

                // Order matters: the value is loaded before subscribing, so a change raised during
                // the subscription still reloads a value that is already set.
                _cached = _initializer();
                _initialized = true;
                _subscribe(OnSectionChanged);
                return _cached;
            }
        }

        /// <summary>
        /// Initializes the value with the provided initializer and callback methods.
        /// </summary>
        internal CachedConfig(Func<TVal> initializer, Action<Action> subscribe, Action unsubscribe)
        {
            _initializer = initializer;
            _subscribe = subscribe;
            _unsubscribe = unsubscribe;
        }

        /// <summary>
        /// Reloads eagerly on every change event, even if the value is never read again.
        /// </summary>
        private void OnSectionChanged() => _cached = _initializer();

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Subscription happens only on first access, so there is nothing to remove if Value
            // was never read.
            if (_initialized)
            {
                _unsubscribe();
            }
        }
    }
}
