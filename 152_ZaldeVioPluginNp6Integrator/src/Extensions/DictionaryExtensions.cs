/*
 * Merges XElement sequences into a string-keyed dictionary, so a repeated key accumulates elements
 * instead of making Add throw.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZaldeVio.Plugin.Np6Integrator.Extensions
{
    public static class DictionaryExtensions
    {
        public static void AddOrUpdate(this IDictionary<string, IEnumerable<XElement>> dictionary, string key,
            IEnumerable<XElement> elements)
        {
            if (dictionary.ContainsKey(key))
            {
                // Concat is deferred, so the stored value chains the earlier sequence and then the
                // new one.
                dictionary[key] = dictionary[key].Concat(elements);
            }
            else
            {
                dictionary.Add(key, elements);
            }
        }
    }
}
