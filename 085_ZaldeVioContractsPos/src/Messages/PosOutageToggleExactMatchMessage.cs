/*
 * Sets the exact-match flag for one product code under a sub-topic equal to the class name.
 * ProductCode starts null and exactMatch starts false until set.
 */
namespace ZaldeVio.Contracts.Pos.Messages
{
    public class PosOutageToggleExactMatchMessage: PosMessageBase
    {
        public const string SubTopic = "PosOutageToggleExactMatchMessage";

        public PosOutageToggleExactMatchMessage(string nodeName, int posId)
            : base(SubTopic, nodeName, posId)
        {
        }

        public string ProductCode
        {
            get; set;
        }

        public bool exactMatch
        {
            get; set;
        }
    }
}
