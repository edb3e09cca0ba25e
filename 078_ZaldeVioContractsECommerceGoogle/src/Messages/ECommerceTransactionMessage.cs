/*
 * Describes a transaction hit, with hit type "transaction" and its own default topic.
 */
using Newtonsoft.Json;

namespace ZaldeVio.Contracts.ECommerceGoogleAnalytics.Messages
{
    public class ECommerceTransactionMessage
        : ECommerceMessage
    {
        public const string DefaultTopic = "QUAVIREXAnalyticsEvent_Transaction";

        public override string HitType { get { return "transaction"; } }

        [JsonConstructor]
        public ECommerceTransactionMessage()
            : base(DefaultTopic)
        { }

        public override void BeforeTranslating()
        {
            // Only TransactionId is checked, so amount, tax and store id may be empty.
            TestRequiredParameter("TransactionId", TransactionId);
        }
    }
}
