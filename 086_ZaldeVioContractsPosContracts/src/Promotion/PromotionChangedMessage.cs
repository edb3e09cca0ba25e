/*
 * Pub/sub message bound to the topic named by TopicDescription. It carries a promotion's id,
 * whether it is active, and its redemption mode.
 */
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.PosContracts.Promotion
{
    public class PromotionChangedMessage : MessageBase
    {
        public static readonly string TopicDescription = "PromotionChanged";

        public long PromotionId { get; set; }

        public bool Active { get; set; }

        public RedemptionMode RedemptionMode { get; set; }

        public PromotionChangedMessage()
            : base(TopicDescription)
        {
        }
    }
}
