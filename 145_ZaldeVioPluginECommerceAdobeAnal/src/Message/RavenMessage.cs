using System;

namespace ZaldeVio.Plugin.ECommerceAdobeAnalytics.Message
{
    /// <summary>
    /// Stored form of one translated post and the URL it goes to, kept until Adobe answers OK or it expires.
    /// </summary>
    public class RavenMessage
    {
        public string Message { get; set; }
        public string Url { get; set; }
        public DateTime DateTime { get; set; }
    }
}
