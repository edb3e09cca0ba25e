namespace ZaldeVio.Plugin.SmartRouting
{
    using System;

    using ZaldeVio.Framework.Configuration;

    /// <summary>
    /// Static methods to create cached config values with auto-invalidation on config changes.
    /// </summary>
    public static class CachedConfig
    {
        /// <summary>
        /// Creates a cached config value from a <see cref="ConfigurationSectionHolder"/>.
        /// </summary>
        public static CachedConfig<TVal> ForSection<TSection, TVal>(TSection config, Func<TSection, TVal> initializer)
            where TSection : ConfigurationSectionHolder
        {
            // Declared outside the lambdas so the unsubscribe action removes the same delegate
            // instance that was added; a fresh lambda would not match and would stay attached.
            EventHandler<SectionChangedEventArgs> handler = null;
            return new CachedConfig<TVal>(
                () => initializer(config),
                callback
                    =>
                {
                    // Runs only once, on the first read of the value, so the section is not
                    // watched until the value is actually used.
                    handler = (sender, args) => callback();
                    config.SectionChanged += handler;
                },
                () => config.SectionChanged -= handler);
        }

        /// <summary>
        /// Creates a cached config value from a <see cref="ListSectionHolder"/>.
        /// </summary>
        public static CachedConfig<TVal> ForListSection<TListSection, TVal>(
            TListSection config, Func<TListSection, TVal> initializer)
            where TListSection : ListSectionHolder
        {
            // Same shared-handler pattern as ForSection; the list section raises plain EventArgs,
            // so the handler type differs.
            EventHandler<EventArgs> handler = null;
            return new CachedConfig<TVal>(
                () => initializer(config),
                callback
                    =>
                {
                    // Subscription happens lazily on first access; until then no handler is
                    // attached to the list section.
                    handler = (sender, args) => callback();
                    config.SectionChanged += handler;
                },
                () => config.SectionChanged -= handler);
        }
    }
}
