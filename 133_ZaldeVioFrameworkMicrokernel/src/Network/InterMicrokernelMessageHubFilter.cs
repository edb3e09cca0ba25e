/*
 * Decides whether a JSON message passes a hub subscription: it must match at least one JSON filter
 * pattern, or there must be none. Messages from a remote instance are further gated by their
 * routing metadata. Filters holds the patterns as serializable strings, and JsonFilters holds them
 * as parsed JObjects; setting either rebuilds the other.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZaldeVio.Framework.Microkernel.PubSub;

namespace ZaldeVio.Framework.Microkernel.Network
{
    [DataContract]
    public class InterMicrokernelMessageHubFilter : IMessageHubFilter
    {
        public InterMicrokernelMessageHubFilter()
        {
            JsonFilters = Enumerable.Empty<JObject>();
        }
        [DataMember]
        public string RemoteInstanceName { get; set; }

        private IEnumerable<string> _filters;

        [DataMember]
        public bool IsRoutingToRemoteInstance { get; set; }

        [DataMember]
        public IEnumerable<string> Filters
        {
            get { return _filters; }
            set
            {
                _filters = value;
                // Each string is parsed up front, so invalid filter JSON fails here rather than
                // during matching.
                _jsonFilters = value.Select(JObject.Parse).ToArray();
            }
        }

        private IEnumerable<JObject> _jsonFilters;

        [IgnoreDataMember]
        public IEnumerable<JObject> JsonFilters
        {
            get { return _jsonFilters; }
            set
            {
                _jsonFilters = value;
                _filters = value
                    .Select(a => a.ToString(Newtonsoft.Json.Formatting.None))
                    .ToArray();
            }
        }

        public bool Filter(JObject message, bool fromRemote)
        {
            // With an empty filter list every message passes; otherwise one matching pattern is
            // enough.
            bool jsonMatch = !JsonFilters.Any() || JsonFilters.Any(a => JsonFilterMatcher.Matches(message, a));

            // fail fast
            if (!jsonMatch)
            {
                return false;
            }

            if (!fromRemote)
            {
                return true;
            }

            JToken metadata = message["@Metadata"];
            var messagePath = metadata["Path"].Value<JArray>().Select(a => a.Value<string>()).ToArray();
            // The sender before this hop is the second-to-last path entry: for Path ["A","B","C"]
            // it is "B". A one-entry path gives null.
            string originalSender = messagePath.Take(messagePath.Length - 1).LastOrDefault();
            string lastRouter = metadata["LastRouter"].Value<string>();

            bool inPath = messagePath.Contains(RemoteInstanceName);

            bool isRouting = !string.IsNullOrWhiteSpace(lastRouter) && !string.IsNullOrWhiteSpace(originalSender) && originalSender == lastRouter;

            // For example, Path ["A","B","C"] with LastRouter "B" passes, unless
            // RemoteInstanceName is "A", "B" or "C", because no instance already on the path is
            // sent the message again.
            bool result = IsRoutingToRemoteInstance || isRouting;

            result = result && (!inPath);

            return result;
        }
    }
}
