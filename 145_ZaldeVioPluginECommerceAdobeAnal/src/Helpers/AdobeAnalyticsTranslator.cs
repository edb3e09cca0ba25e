using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZaldeVio.Contracts.ECommerceAdobeAnalytics.Messages;
using ZaldeVio.Plugin.ECommerceAdobeAnalytics.Enums;

namespace ZaldeVio.Plugin.ECommerceAdobeAnalytics.Helpers
{
    /// <summary>
    /// Builds the form body of one Adobe hit from a message and its custom metrics.
    /// </summary>
    public class AdobeAnalyticsTranslator
    {
        readonly CustomMetricsService CustomMetricsService;

        public AdobeAnalyticsTranslator(CustomMetricsService customMetricsService)
        {
            CustomMetricsService = customMetricsService;
        }

        /// <summary>
        /// Empty fields are left out; events and products collected from the custom metrics go as one
        /// comma-separated "events" and "products" pair each. Not generic: Mono failed to find the cached lambdas of a
        /// generic Translate&lt;T&gt; (Field not found: &lt;&gt;c__2`1.&lt;&gt;9__2_0) under load, and the message was dropped.
        /// </summary>
        public string Translate(ECommerceMessage message, string storeId, string countryId)
        {
            var pairs = new List<KeyValuePair<string, string>>
            {
                Pair("vid", message.ClientId),
                Pair("ts", message.Timestamp),
                Pair("pageName", message.ScreenName),
                Pair("ch", message.ScreenCategory),
                Pair("cc", message.CurrencyCode),
                Pair("pe", string.IsNullOrEmpty(message.LinkName) ? null : "lnk_o"),
                Pair("pev2", message.LinkName),
                Pair("storeId", storeId),
                Pair("countryId", countryId),
            };

            var events = new List<string>();
            var products = new List<string>();
            var metrics = (message.CustomMetric ?? new List<CustomMetric>())
                .Concat(message.CustomMetricEvents ?? new List<CustomMetric>())
                .Concat(message.CustomMetricFields ?? new List<CustomMetric>())
                .Where(x => x != null && x.IsValid());
            foreach (var translated in metrics.SelectMany(Translate).Where(x => x != null))
            {
                if (translated.Index == "events")
                    events.Add(translated.Value);
                else if (translated.Index == "products")
                    products.Add(translated.Value);
                else if (translated.Index.StartsWith("event") || translated.Index.StartsWith("purchase"))
                    events.Add(translated.Index + "=" + translated.Value);
                else
                    pairs.Add(Pair(translated.Index, translated.Value));
            }
            pairs.Add(Pair("events", string.Join(",", events)));
            pairs.Add(Pair("products", string.Join(",", products)));

            return string.Join("&", pairs.Where(x => !string.IsNullOrEmpty(x.Value))
                .Select(x => x.Key + "=" + Uri.EscapeDataString(x.Value)));
        }

        IEnumerable<CustomMetric> Translate(CustomMetric customMetric)
        {
            switch (CustomMetricsService.GetCustometricType(customMetric))
            {
                case CustometricType.Fixed: return new[] { CustomMetricsService.GetFixedCustomMetrics(customMetric) };
                case CustometricType.CustomMetricsEvent: return new[] { CustomMetricsService.GetCustomMetricsEvents(customMetric) };
                case CustometricType.CustomMetricsField: return CustomMetricsService.GetCustomMetricsFields(customMetric);
                default: return Enumerable.Empty<CustomMetric>();
            }
        }

        static KeyValuePair<string, string> Pair(string key, string value) => new KeyValuePair<string, string>(key, value);
    }
}
