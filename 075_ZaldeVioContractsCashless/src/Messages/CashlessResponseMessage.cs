/*
 * Reply message on the Cashless topic with subtopic "CashlessResponseMessage", carrying a
 * command's CashlessResponse in CommandResponse.
 */
using ZaldeVio.Contracts.Cashless.Models;

namespace ZaldeVio.Contracts.Cashless.Messages
{
    public class CashlessResponseMessage : CashlessMessageBase
    {
        public const string Subtopic = "CashlessResponseMessage";

        public CashlessResponseMessage(string nodeName, string logicalName = null)
            : base(nodeName, Subtopic, logicalName)
        {
        }

        public CashlessResponse CommandResponse { get; set; }
    }
}
