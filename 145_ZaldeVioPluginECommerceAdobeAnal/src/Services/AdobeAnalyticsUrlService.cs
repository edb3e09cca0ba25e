using ZaldeVio.Contracts.ECommerceAdobeAnalytics.Messages;

namespace ZaldeVio.Plugin.ECommerceAdobeAnalytics.Services
{
    public static class AdobeAnalyticsUrlService
    {
        /// <summary>
        /// Adobe's data collection address of the report suite: {urlAdobe}/b/ss/{reportSuiteId}/0.
        /// </summary>
        public static string GetUrl(ECommerceMessage message, Config config)
        {
            return config.urlAdobe.Value.TrimEnd('/') + "/b/ss/" + System.Uri.EscapeDataString(config.reportSuiteId.Value) + "/0";
        }
    }
}
