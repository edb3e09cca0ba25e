/*
 * Pub/sub message whose only content is its topic, PromotionDbChanged, which it passes to the base
 * constructor.
 */
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.PosContracts.Promotion
{
    public class PromotionDbChangedMessage : MessageBase
    {
        public static readonly string TopicDescription = "PromotionDbChanged";

        public PromotionDbChangedMessage()
            : base(TopicDescription)
        {
        }
    }
}
