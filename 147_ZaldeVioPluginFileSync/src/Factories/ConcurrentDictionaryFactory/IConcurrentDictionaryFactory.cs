/*
 * Contract for obtaining a fresh, empty concurrent dictionary of any key and value type.
 */
using System.Collections.Concurrent;

namespace ZaldeVio.Plugin.FileSync.Factories.ConcurrentDictionaryFactory
{
    public interface IConcurrentDictionaryFactory
    {
        ConcurrentDictionary<TKey, TValue> CreateNew<TKey, TValue>();
    }
}
