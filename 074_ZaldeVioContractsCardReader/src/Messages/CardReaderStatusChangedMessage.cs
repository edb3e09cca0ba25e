/*
 * Status-change message under the CardReader topic; the constructor fills in its fixed subtopic,
 * so callers give only the node and optional logical name, then set Status.
 */
using ZaldeVio.Contracts.CardReader.Models;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.CardReader.Messages
{
    public class CardReaderStatusChangedMessage : CardReaderMessageBase
    {
        public CardReaderStatus Status { get; set; }
        public const string Subtopic = "CardReaderStatusChanged";

        public CardReaderStatusChangedMessage(string nodeName, string logicalName = null)
            : base(nodeName, Subtopic, logicalName)
        {
        }
    }
}
