namespace ZaldeVio.Plugin.SmartRouting
{
    using Newtonsoft.Json;

    /// <summary>
    /// Dictionary extensions.
    /// </summary>
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Gets the value, or the default when no key is found.
        /// </summary>
        public static string GetValue(this System.Collections.Generic.IDictionary<string, string> self, string key, string defaultValue)
        {
            string value;
            // A key stored with a null value returns null, not the default.
            return self.TryGetValue(key, out value) ? value : defaultValue;
        }
    }
}
