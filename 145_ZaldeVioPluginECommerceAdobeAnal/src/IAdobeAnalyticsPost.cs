namespace ZaldeVio.Plugin.ECommerceAdobeAnalytics
{
    /// <summary>
    /// Sends one form-encoded post to Adobe and reports the HTTP status with the answer.
    /// </summary>
    public interface IAdobeAnalyticsPost
    {
        AdobeAnalyticsPostResult PostAnalyticsEvent(string url, string strPost);
    }
}
