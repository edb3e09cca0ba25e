/*
 * Message under sub-topic "DoubleCrewAction" that pairs an order key with a DoubleCrewCommand.
 * OrderKey starts null and Command starts at the enum's zero value until set.
 */
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.Messages
{
    public class PosDoubleCrewActionMessage : PosMessageBase
    {
        public const string SubTopic = "DoubleCrewAction";

        public PosDoubleCrewActionMessage(string nodeName, int posId)
            : base(SubTopic, nodeName, posId)
        {
        }

        public string OrderKey
        {
            get;set;
        }

        public DoubleCrewCommand Command
        {
            get;set;
        }
    }
}
