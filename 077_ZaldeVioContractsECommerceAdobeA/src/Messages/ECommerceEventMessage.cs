/*
 * Event analytics message that passes its fixed topic to the base on construction and always
 * reports the event hit type.
 */
using Newtonsoft.Json;

namespace ZaldeVio.Contracts.ECommerceAdobeAnalytics.Messages
{
    public class ECommerceEventMessage : ECommerceMessage
    {        
        public const string DefaultTopic = "QUAVIREXAnalyticsEvent_Event";

        [JsonConstructor]
        public ECommerceEventMessage() : base(DefaultTopic)
        {
        }   
        
        public override string HitType => "event";  
    }
}
