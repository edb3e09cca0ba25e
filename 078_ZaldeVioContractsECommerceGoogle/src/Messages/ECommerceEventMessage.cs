/*
 * Describes an analytics event hit, sent under its own default topic with hit type "event".
 */
using Newtonsoft.Json;

namespace ZaldeVio.Contracts.ECommerceGoogleAnalytics.Messages
{
    public class ECommerceEventMessage
        : ECommerceMessage
    {
        public const string DefaultTopic = "QUAVIREXAnalyticsEvent_Event";

        public override string HitType { get { return "event"; } }

        [JsonConstructor]
        public ECommerceEventMessage()
            : base(DefaultTopic)
        { }

        public override void BeforeTranslating()
        {
            // A missing value is only logged at debug level. Processing continues, and ScreenName
            // is then set from EventCategory, replacing any value the caller set.
            TestRequiredParameter("EventCategory", EventCategory);
            TestRequiredParameter("EventAction", EventAction);
            
            // set screen name to same value as event category
            ScreenName = EventCategory;
        }
    }
}
