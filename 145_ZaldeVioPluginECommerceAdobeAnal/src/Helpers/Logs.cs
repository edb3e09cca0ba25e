using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.ECommerceAdobeAnalytics.Helpers
{
    public static class Logs
    {
        public const int ECommerceAdobeAnalyticsMessageError = 3;
        public const int ECommerceAdobeAnalyticsMessageErrorWithException = 4;

        public static LogDescriptor[] GetTable()
        {
            return new[]
            {
                new LogDescriptor(LogMessageId.ConfigMissingMandatory, "Mandatory configuration missing: {0}", LogType.Error),
                new LogDescriptor(LogMessageId.MissingConfigurationVariable, "Missing configuration variable {0}", LogType.Error),
                new LogDescriptor(LogMessageId.AdobeAnalyticsError, "Adobe Analytics post {0} failed: {1}", LogType.Error),
                new LogDescriptor(ECommerceAdobeAnalyticsMessageError, "Adobe Analytics message {0} not posted: {1}", LogType.Error),
                new LogDescriptor(ECommerceAdobeAnalyticsMessageErrorWithException, "Adobe Analytics message not posted: {0}", LogType.Error),
            };
        }
    }
}
