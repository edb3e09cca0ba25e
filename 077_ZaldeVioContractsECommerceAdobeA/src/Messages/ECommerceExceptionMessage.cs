/*
 * Exception analytics message that passes its fixed topic to the base on construction and always
 * reports the exception hit type.
 */
using Newtonsoft.Json;

namespace ZaldeVio.Contracts.ECommerceAdobeAnalytics.Messages
{
    public class ECommerceExceptionMessage : ECommerceMessage
    {
        public const string DefaultTopic = "QUAVIREXAnalyticsEvent_Exception";

        [JsonConstructor]
        public ECommerceExceptionMessage() : base(DefaultTopic)
        {
        }

        public override string HitType => "exception";
    }
}
