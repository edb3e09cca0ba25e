/*
 * Describes an item hit, with hit type "item" and its own default topic.
 */
using Newtonsoft.Json;

namespace ZaldeVio.Contracts.ECommerceGoogleAnalytics.Messages
{
    public class ECommerceItemMessage
        : ECommerceMessage
    {
        public const string DefaultTopic = "QUAVIREXAnalyticsEvent_Item";

        public override string HitType { get { return "item"; } }

        [JsonConstructor]
        public ECommerceItemMessage()
            : base(DefaultTopic)
        { }

        public override void BeforeTranslating()
        {
            // Only ItemName is checked, so price, quantity and code may be empty.
            TestRequiredParameter("ItemName", ItemName);
        }
    }
}
