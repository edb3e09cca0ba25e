/*
 * Pub/sub message base that fixes every card reader message to the "CardReader" topic and carries
 * a required node name, a required subtopic and an optional logical name.
 */
using System;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.CardReader.Messages
{
    public class CardReaderMessageBase : MessageBase
    {
        public const string CardReaderTopic = "CardReader";

        protected CardReaderMessageBase(string nodeName, string subTopic, string logicalName = null)
            : base(CardReaderTopic)
        {
            // The base constructor has already set the topic; subTopic is checked first, and a
            // null, empty or whitespace value for either throws ArgumentException.
            if(string.IsNullOrWhiteSpace(subTopic))
                throw new ArgumentException("The parameter subTopic must be specified.", "subTopic");

            if(string.IsNullOrWhiteSpace(nodeName))
                throw new ArgumentException("The parameter nodeName must be specified.", "nodeName");

            NodeName = nodeName;
            SubTopic = subTopic;
            LogicalName = logicalName;
        }

        public string NodeName { get; set; }
        public string LogicalName { get; set; }
        public string SubTopic { get; set; }
    }
}
