/*
 * Status message on the Cashless topic with subtopic "CashlessStatusChangedMessage", carrying the
 * device's CashlessStatus; a blank nodeName makes the base throw.
 */
using ZaldeVio.Contracts.Cashless.Models;

namespace ZaldeVio.Contracts.Cashless.Messages
{
    public class CashlessStatusChangedMessage : CashlessMessageBase
    {
        public const string Subtopic = "CashlessStatusChangedMessage";

        public CashlessStatusChangedMessage(string nodeName, string logicalName = null)
            : base(nodeName, Subtopic, logicalName)
        {
        }

        public CashlessStatus Status { get; set; }
    }
}
