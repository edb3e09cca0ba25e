/*
 * Describes a screen view hit, with hit type "screenview" and its own default topic.
 */
using Newtonsoft.Json;

namespace ZaldeVio.Contracts.ECommerceGoogleAnalytics.Messages
{
    public class ECommerceScreenViewMessage
        : ECommerceMessage
    {
        public const string DefaultTopic = "QUAVIREXAnalyticsEvent_ScreenView";

        public override string HitType { get { return "screenview"; } }

        [JsonConstructor]
        public ECommerceScreenViewMessage()
            : base(DefaultTopic)
        { }

        public override void BeforeTranslating()
        {
            // A missing ScreenName is only logged at debug level, and processing continues.
            TestRequiredParameter("ScreenName", ScreenName);
        }
    }
}
