/*
 * Message under sub-topic "RecallByPreviewSelectOrder" that carries the key of the order picked
 * from a preview.
 */
namespace ZaldeVio.Contracts.Pos.Messages
{
    public class PosRecallByPreviewSelectOrderMessage : PosMessageBase
    {
        /// <summary>
        /// The constant is declared with new because it hides the inherited SubTopic property;
        /// inside this class the name refers to the constant.
        /// </summary>
        public new const string SubTopic = "RecallByPreviewSelectOrder";

        public PosRecallByPreviewSelectOrderMessage(string nodeName, int posId)
            : base(SubTopic, nodeName, posId)
        {
        }


        public string OrderKey
        {
            get; set;
        }
    }
}
