namespace ZaldeVio.Plugin.ECommerceAdobeAnalytics.Enums
{
    public enum CustometricType
    {
        Unknown,
        Fixed,
        CustomMetricsEvent,
        CustomMetricsField
    }
}
