/*
 * Holds one index and value pair, both strings, for a message's CustomMetric list.
 */
using Newtonsoft.Json;

namespace ZaldeVio.Contracts.ECommerceGoogleAnalytics.Messages
{
    public class CustomMetric
    {
        public string Index { get; set; }

        public string Value { get; set; }

        [JsonConstructor]
        public CustomMetric()
        { }
    }
}
