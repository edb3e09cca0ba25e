/*
 * Process-wide key-value store guarded by a lock, with well-known keys for a plugin's composition
 * container and instance.
 */
using System.Collections.Generic;

namespace ZaldeVio.Framework.Microkernel.Plugins {

    public static class PluginStaticData {
        public static readonly string PluginCompositionContainer = "PluginCompositionContainer";
        public static readonly string PluginInstance = "PluginInstance";
        private static readonly IDictionary<string, object> Data = new Dictionary<string, object>();

        public static void Set(string key, object value) {
            lock (Data) {
                Data[key] = value;
            }
        }

        public static T Get<T>(string key) {
            object value;
            lock (Data) {
                // A missing key gives default(T); a stored value of another type makes the cast
                // throw.
                return Data.TryGetValue(key, out value) ? (T)value : default(T);
            }
        }
    }
}
