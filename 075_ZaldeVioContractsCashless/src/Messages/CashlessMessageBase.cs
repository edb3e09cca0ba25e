/*
 * Base pub/sub message for cashless traffic, always published under the fixed "Cashless" topic.
 * Each subclass passes its own subtopic constant. A node name is required, while the logical name
 * may stay null.
 */
using System;

using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.Cashless.Messages
{
    public class CashlessMessageBase : MessageBase
    {
        public const string CashlessTopic = "Cashless";

        protected CashlessMessageBase(string nodeName, string subTopic, string logicalName = null)
            : base(CashlessTopic)
        {
            // Null, empty or whitespace values throw ArgumentException, but only here; the public
            // setters below accept anything later.
            if (String.IsNullOrWhiteSpace(nodeName))
                throw new ArgumentException(String.Format("The '{0}' parameter must be specified", "nodeName"), "nodeName");

            if (String.IsNullOrWhiteSpace(subTopic))
                throw new ArgumentException(String.Format("The '{0}' parameter must be specified", "subTopic"), "subTopic");

            NodeName = nodeName;
            SubTopic = subTopic;
            LogicalName = logicalName;
        }

        public string NodeName { get; set; }
        public string LogicalName { get; set; }
        public string SubTopic { get; set; }
    }
}
