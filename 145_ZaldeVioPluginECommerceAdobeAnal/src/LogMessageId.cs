namespace ZaldeVio.Plugin.ECommerceAdobeAnalytics
{
    /// <summary>
    /// Ids of the configuration and post log entries; their descriptors are in Logs.GetTable().
    /// </summary>
    public static class LogMessageId
    {
        public const int ConfigMissingMandatory = 0;
        public const int MissingConfigurationVariable = 1;
        public const int AdobeAnalyticsError = 2;
    }
}
