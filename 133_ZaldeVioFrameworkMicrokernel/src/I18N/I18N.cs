/*
 * Serves translations per locale. Each locale's own entries are stored in persistence as one
 * document. Lookups are answered from a merged view, in which a locale's entries override those of
 * the locale that ReduceHierarchy derives from it, applied recursively. Reads go Get →
 * GetMergedTranslationDictionary → GetTranslationDictionary → persistence, and each layer caches
 * its result. Writes go through Set, which copies, edits, stores and caches the raw dictionary,
 * then drops any merged views that could include it. Both caches are replaced as a whole under a
 * lock rather than edited in place, so readers look them up without locking, and per-locale locks
 * serialise loading, storing and merging for one locale while other locales proceed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using ZaldeVio.Framework.Extensions;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.I18N;
using ZaldeVio.Framework.Microkernel.DependencyResolver;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.Persistence;
using ZaldeVio.Framework.Utils;

namespace ZaldeVio.Framework.Microkernel.I18N
{
    [Export(typeof(II18NService))]
    [Export(typeof(IResolverProvider))]
    public class I18N : MarshalByRefObject, II18NService, IResolverProvider
    {
        [Import] internal IPersistence Persistence;
        [Import] internal IPluginsManager PluginsManager;

        /// <summary>
        /// Raw per-locale dictionaries as stored. Every update swaps in a new Dictionary under
        /// _cachedDictionariesLock, so a TryGetValue on the old reference is never disturbed by a
        /// concurrent write.
        /// </summary>
        internal IDictionary<string, TranslationDictionary> CachedDictionaries = new Dictionary<string, TranslationDictionary>(LocaleUtils.LocaleComparer);
        private readonly object _cachedDictionariesLock = new object();
        /// <summary>
        /// One lock object per normalized locale, created on first use by GetOrAdd and never
        /// removed. Loading, Set and Store all share it for that locale.
        /// </summary>
        private readonly ConcurrentDictionary<string, object> _databaseLocks = new ConcurrentDictionary<string, object>(LocaleUtils.LocaleComparer);
        /// <summary>
        /// Merged views keyed by locale. They are rebuilt on demand and evicted by
        /// InvalidateMergedDictionariesCache after writes.
        /// </summary>
        internal IDictionary<string, TranslationDictionary> CachedMergedDictionaries = new Dictionary<string, TranslationDictionary>(LocaleUtils.LocaleComparer);
        private readonly object _cachedMergedDictionariesLock = new object();
        private readonly ConcurrentDictionary<string, object> _mergeLocks = new ConcurrentDictionary<string, object>(LocaleUtils.LocaleComparer);
        private string _defaultLocale;
        private const string DocumentPrefix = "I18N";
        private const string InvariantLocale = "invariant";

        public string DefaultLocale
        {
            get { return _defaultLocale; }
            set { _defaultLocale = LocaleUtils.Normalize(value); }
        }

        #region Translation Operations

        public void SetTranslation(TranslationKey key, string translation)
        {
            Set(key.Locale, a => a[key.Key] = translation);
        }

        public void SetTranslation(IDictionary<TranslationKey, string> translations)
        {
            // Groups by locale so each locale is loaded, edited, stored and cached once, with all
            // of its pairs applied inside a single Set.
            translations.GroupBy(a => a.Key.Locale, LocaleUtils.LocaleComparer)
                .ForEach(group => Set(group.Key, dict => group.ForEach(translationPair => dict[translationPair.Key.Key] = translationPair.Value)));
        }

        public string GetTranslation(TranslationKey key)
        {
            // A blank locale on the key falls back to DefaultLocale. A missing key yields the key
            // text itself through the TranslationDictionary indexer.
            var locale = key.Locale.IsNotNullOrWhiteSpace() ? key.Locale : DefaultLocale;
            return Get(locale, dict => dict[key.Key]);
        }

        public IDictionary<TranslationKey, string> GetTranslation(IEnumerable<TranslationKey> keys)
        {
            // Blank locales are filled in before Distinct, which compares using TranslationKey's
            // equality. This matters because ToDictionary below throws on duplicate keys.
            keys = keys.Select(a => new TranslationKey(a.Locale.IsNotNullOrWhiteSpace() ? a.Locale : DefaultLocale, a.Key));
            // Each locale group is resolved against a single merged dictionary, fetched once per
            // group.
            return keys.Distinct().GroupBy(a => a.Locale, LocaleUtils.LocaleComparer).SelectMany(group =>
                Get(group.Key, dict => group.Select(translationKey => new KeyValuePair<TranslationKey, string>(translationKey, dict[translationKey.Key])))
                ).ToDictionary(a => a.Key, a => a.Value);
        }

        public IDictionary<TranslationKey, string> GetAllTranslations(string locale)
        {
            locale = locale.IsNotNullOrWhiteSpace() ? locale : DefaultLocale;
            return Get(locale, dict => dict.Dictionary.ToDictionary(kvp => new TranslationKey(dict.Locale, kvp.Key), kvp => kvp.Value));
        }
        #endregion

        #region .NET Plumbing
        /// <summary>
        /// Returning null gives this remoting object an unlimited lease, so it is not released for
        /// lease expiry while the process runs.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Returns this shared instance for II18NService and a new PluginI18N wrapper for II18N.
        /// pluginId and key are not consulted, and any other type yields null.
        /// </summary>
        public T Resolve<T>(Guid pluginId, string key = null) where T : class
        {
            if (typeof(T) == typeof(II18NService))
                return this as T;

            if (typeof(T) == typeof(II18N))
                return new PluginI18N(this) as T;

            return null;
        }
        #endregion

        #region Access Points
        private T Get<T>(string locale, Func<TranslationDictionary, T> func)
        {
            var norm = LocaleUtils.Normalize(locale);
            var mergedDictionary = GetMergedTranslationDictionary(norm);
            return func(mergedDictionary);
        }

        private void Set(string locale, Action<TranslationDictionary> action)
        {
            var norm = LocaleUtils.Normalize(locale);
            // The whole read-copy-modify-store-cache sequence runs under the locale's lock.
            // Otherwise two concurrent Set calls on one locale could start from the same snapshot
            // and lose each other's edits.
            DatabaseLock(norm, () =>
            {
                var current = GetTranslationDictionary(norm);
                // Edits go to a copy, so readers still holding the cached dictionary never see a
                // half-applied change.
                var dictionary = new TranslationDictionary(current.Locale) { Dictionary = current.Dictionary.ToDictionary(a => a.Key, a => a.Value) };
                action(dictionary);
                Store(dictionary);
                CacheTranslationDictionary(dictionary);
            });
            // Runs after the lock is released. Merged views built from the old entries are dropped
            // so the next Get rebuilds them.
            InvalidateMergedDictionariesCache(norm);
        }
        #endregion

        #region Document Security
        private static string GetTranslationDictionaryDocumentId(string locale)
        {
            // A null or whitespace locale maps to "I18N/invariant"; otherwise, for example, "en"
            // gives "I18N/en".
            locale = string.IsNullOrWhiteSpace(locale) ? InvariantLocale : locale;
            return "{0}/{1}".Fmt(DocumentPrefix, locale);
        }

        internal void DatabaseLock(string locale, Action action)
        {
            // Locks are per locale, so work on one locale does not wait on another locale's
            // database lock.
            var dbLock = _databaseLocks.GetOrAdd(locale, _ => new object());
            lock (dbLock)
                action();
        }

        internal void MergeLock(string locale, Action action)
        {
            var mergeLock = _mergeLocks.GetOrAdd(locale, _ => new object());
            lock (mergeLock)
                action();
        }
        #endregion

        #region Persistence
        private void Store(TranslationDictionary dictionary)
        {
            var documentId = GetTranslationDictionaryDocumentId(dictionary.Locale);
            // Set already holds this locale's lock when it calls Store. Monitor locks are
            // reentrant, so taking it again on the same thread does not deadlock.
            DatabaseLock(dictionary.Locale, () =>
            {
                using (var session = Persistence.OpenSession())
                {
                    session.Store(dictionary, documentId);
                    session.SaveChanges();
                }
            });
        }

        private TranslationDictionary GetStoredTranslationDictionary(string locale)
        {
            var id = GetTranslationDictionaryDocumentId(locale);
            using (var session = Persistence.OpenSession())
                return session.Load<TranslationDictionary>(id);
        }
        #endregion

        #region Cache
        private void CacheTranslationDictionary(TranslationDictionary dictionary)
        {
            lock (_cachedDictionariesLock)
                CachedDictionaries = new Dictionary<string, TranslationDictionary>(CachedDictionaries, LocaleUtils.LocaleComparer)
                { { dictionary.Locale, dictionary } };
        }

        private TranslationDictionary GetCachedTranslationDictionary(string locale)
        {
            TranslationDictionary dictionary;
            return CachedDictionaries.TryGetValue(locale, out dictionary)
                       ? dictionary
                       : null;
        }

        private TranslationDictionary GetTranslationDictionary(string locale)
        {
            var result = GetCachedTranslationDictionary(locale);
            if (result != null)
                return result;

            // Double-checked locking: the first lookup avoids locking on a hit, and the repeat
            // inside the lock stops two threads that both missed from loading the same document
            // twice.
            DatabaseLock(locale, () =>
            {
                result = GetCachedTranslationDictionary(locale);
                if (result != null)
                    return;

                // A locale with no stored document gets an empty dictionary. It is cached, so
                // persistence is not queried again for that locale.
                result = GetStoredTranslationDictionary(locale) ?? new TranslationDictionary(locale);
                CacheTranslationDictionary(result);
            });
            return result;
        }

        private void InvalidateMergedDictionariesCache(string locale)
        {
            // Matches by prefix, so setting "en" evicts "en" and any merged key beginning with it,
            // such as "en-us", whose merged view included the parent's entries. An empty locale
            // matches every key. Keys are read without the lock, from whichever dictionary
            // reference is current.
            var affectedMergedDictionaries = CachedMergedDictionaries.Keys.Where(a => a.StartsWith(locale)).ToList();

            if (affectedMergedDictionaries.Count <= 0)
                return;

            lock (_cachedMergedDictionariesLock)
            {
                var newDictionary = new Dictionary<string, TranslationDictionary>(CachedMergedDictionaries, LocaleUtils.LocaleComparer);
                affectedMergedDictionaries.ForEach(a => newDictionary.Remove(a));
                CachedMergedDictionaries = newDictionary;
            }
        }

        private void CacheMergedTranslationDictionary(TranslationDictionary dictionary)
        {
            lock (_cachedMergedDictionariesLock)
                CachedMergedDictionaries = new Dictionary<string, TranslationDictionary>(CachedMergedDictionaries, LocaleUtils.LocaleComparer)
                { { dictionary.Locale, dictionary } };
        }

        private TranslationDictionary GetCachedMergedTranslationDictionary(string locale)
        {
            TranslationDictionary dictionary;
            return CachedMergedDictionaries.TryGetValue(locale, out dictionary)
                       ? dictionary
                       : null;
        }

        private TranslationDictionary GetMergedTranslationDictionary(string locale)
        {
            // A blank locale is the base of the hierarchy: its merged view is just its own
            // dictionary, which ends the recursion below.
            if (string.IsNullOrWhiteSpace(locale))
                return GetTranslationDictionary(locale);

            var result = GetCachedMergedTranslationDictionary(locale);
            if (result != null)
                return result;

            // Double-checked per locale, like GetTranslationDictionary. While this lock is held,
            // the recursive call below takes the parent locale's merge lock, so merge locks are
            // taken child before parent.
            MergeLock(locale, () =>
            {
                result = GetCachedMergedTranslationDictionary(locale);
                if (result != null)
                    return;
                result = new TranslationDictionary(locale);
                var reducedLocale = LocaleUtils.ReduceHierarchy(locale);
                var parent = GetMergedTranslationDictionary(reducedLocale);
                var childDict = GetTranslationDictionary(locale);
                // Parent entries are copied first and the child's entries then overwrite them. For
                // example, parent {a:"A", b:"B"} with child {b:"Bee"} merges to {a:"A", b:"Bee"}.
                result.Dictionary = parent.Dictionary.ToDictionary(a => a.Key, a => a.Value);
                foreach (var kvp in childDict.Dictionary)
                    result[kvp.Key] = kvp.Value;
                CacheMergedTranslationDictionary(result);
            });
            return result;
        }
        #endregion
    }
}
