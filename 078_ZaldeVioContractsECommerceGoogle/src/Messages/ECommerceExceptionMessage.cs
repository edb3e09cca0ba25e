/*
 * Describes an exception hit, with hit type "exception" and its own default topic.
 */
using Newtonsoft.Json;

namespace ZaldeVio.Contracts.ECommerceGoogleAnalytics.Messages
{
    public class ECommerceExceptionMessage
        : ECommerceMessage
    {
        public const string DefaultTopic = "QUAVIREXAnalyticsEvent_Exception";

        public override string HitType { get { return "exception"; } }

        [JsonConstructor]
        public ECommerceExceptionMessage()
            : base(DefaultTopic)
        { }

        public override void BeforeTranslating()
        {
            // An empty Exception description is only logged at debug level and is not rejected.
            TestRequiredParameter("Exception", Exception);
        }
    }
}
