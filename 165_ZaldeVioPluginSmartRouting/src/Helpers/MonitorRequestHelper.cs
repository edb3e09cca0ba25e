/*
 * Comparisons ignore case under the invariant culture, so ExpoQueue matches expoqueue; a null,
 * empty or whitespace queue name counts as not configured.
 */
using System;
using System.ComponentModel.Composition;
namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    /// <summary>
    /// Matches a request destination against the configured Lanrarel expo and dress queues.
    /// </summary>
    [Export(typeof(IMonitorRequestHelper))]
    public class MonitorRequestHelper : IMonitorRequestHelper
    {
        [Import]
        public Config Config { get; set; }
        
        /// <summary>
        /// string.Equals treats two nulls as equal, so a null destination matches a queue whose
        /// value is null.
        /// </summary>
        public bool IsLanrarelExpoRequest(string destinationOfRequest)
        {
            return string.Equals(destinationOfRequest, Config.LanrarelExpoQueue.Value, StringComparison.InvariantCultureIgnoreCase);
        }

        public bool IsLanrarelDressRequest(string destinationOfRequest)
        {
            return string.Equals(destinationOfRequest, Config.LanrarelDressQueue.Value, StringComparison.InvariantCultureIgnoreCase);
        }

        public bool IsLanrarelExpoConfigured
        {
            get { return !string.IsNullOrWhiteSpace(Config.LanrarelExpoQueue.Value); }
        }

        public bool IsLanrarelDressConfigured
        {
            get { return !string.IsNullOrWhiteSpace(Config.LanrarelDressQueue.Value); }
        }
    }
}
