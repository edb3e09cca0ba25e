/*
 * Describes a timing hit, with hit type "timing" and its own default topic.
 */
using Newtonsoft.Json;

namespace ZaldeVio.Contracts.ECommerceGoogleAnalytics.Messages
{
    public class ECommerceTimingMessage
        : ECommerceMessage
    {
        public const string DefaultTopic = "QUAVIREXAnalyticsEvent_Timing";

        public override string HitType { get { return "timing"; } }

        /// <summary>
        /// Spells out the same text as DefaultTopic, so the two must be edited together.
        /// </summary>
        [JsonConstructor]
        public ECommerceTimingMessage()
            : base("QUAVIREXAnalyticsEvent_Timing")
        { }

        public override void BeforeTranslating()
        {
            // All three timing fields are checked, and each missing one writes its own debug line.
            TestRequiredParameter("TimingCategory", TimingCategory);
            TestRequiredParameter("TimingVariable", TimingVariable);
            TestRequiredParameter("TimingTime", TimingTime);
        }
    }
}
