/*
 * Screen-view analytics message that passes its fixed topic to the base on construction and always
 * reports the screenview hit type.
 */
using Newtonsoft.Json;

namespace ZaldeVio.Contracts.ECommerceAdobeAnalytics.Messages
{
    public class ECommerceScreenViewMessage : ECommerceMessage
    {
        public const string DefaultTopic = "QUAVIREXAnalyticsEvent_ScreenView";

        [JsonConstructor]
        public ECommerceScreenViewMessage() : base(DefaultTopic)
        {
        }
        
        public override string HitType => "screenview";
    }
}
