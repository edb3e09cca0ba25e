/*
 * Message under sub-topic "DoubleCrewCarImageAction" that carries only an order key besides the
 * sender's node name and POS id.
 */
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.Messages
{
    public class PosDoubleCrewCarImageActionMessage : PosMessageBase
    {
        public const string SubTopic = "DoubleCrewCarImageAction";

        public PosDoubleCrewCarImageActionMessage(string nodeName, int posId)
            : base(SubTopic, nodeName, posId)
        {
        }

        public string OrderKey
        {
            get; set;
        }
    }
}
