/*
 * Message on the "PosMessages" topic with sub-topic "ClearQuantity"; it carries only the sender's
 * node name and POS id.
 */
namespace ZaldeVio.Contracts.Pos.Messages
{
    public class PosClearQuantityMessage : PosMessageBase
    {
        public const string SubTopic = "ClearQuantity";

        public PosClearQuantityMessage(string nodeName, int posId)
            : base(SubTopic, nodeName, posId)
        {
        }
    }
}
