/*
 * Message under sub-topic "OutageCommand" that carries a command name and its parameters as two
 * plain strings, which this class neither parses nor checks.
 */
namespace ZaldeVio.Contracts.Pos.Messages
{
    public class PosOutageCommandMessage : PosMessageBase
    {
        public const string SubTopic = "OutageCommand";

        public PosOutageCommandMessage(string nodeName, int posId)
            : base(SubTopic, nodeName, posId)
        {
        }

        public string Command
        {
            get;
            set;
        }

        public string Parameters
        {
            get;
            set;
        }
    }
}
