/*
 * Supplies an empty concurrent dictionary through a MEF export, so the plugin gets its watcher map
 * through an import instead of constructing it.
 */
using System.Collections.Concurrent;
using System.ComponentModel.Composition;

namespace ZaldeVio.Plugin.FileSync.Factories.ConcurrentDictionaryFactory
{
    [Export(typeof(IConcurrentDictionaryFactory))]
    public class ConcurrentDictionaryFactory : IConcurrentDictionaryFactory
    {
        public ConcurrentDictionary<T, TValue> CreateNew<T, TValue>() =>
            new ConcurrentDictionary<T, TValue>();
    }
}
