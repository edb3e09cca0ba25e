using ZaldeVio.Framework.InternalServices.PubSub;
using System;

namespace ZaldeVio.Contracts.BumpBar.Messages
{
    public class BumpBarMessageBase : MessageBase
    {
        /// <summary>
        /// Every bump bar message is published on this one topic; SubTopic tells the kinds apart.
        /// </summary>
        public const string BumpBarTopic = "BumpBar"; 

        /// <summary>
        ///     The name of the Node this message is intended for
        /// </summary>
        public string NodeName { get; set; }

        /// <summary>
        ///     This is the logical name of the device, in case there is more than 1 display per node.
        /// </summary>
        public string LogicalName { get; set; }

        public string SubTopic { get; set; }

        /// <summary>
        /// Node name and subtopic are required: null, empty or whitespace-only values throw
        /// ArgumentException. A null logical name means no specific device on the node.
        /// </summary>
        protected BumpBarMessageBase(string nodeName, string subTopic, string logicalName = null) : base(BumpBarTopic)
        {
            if (string.IsNullOrWhiteSpace(nodeName))
            {
                throw new ArgumentException(string.Format("The '{0}' parameter must be specified", nameof(nodeName)),
                    nameof(nodeName));
            }

            if (string.IsNullOrWhiteSpace(subTopic))
            {
                throw new ArgumentException(string.Format("The '{0}' parameter must be specified", nameof(subTopic)),
                    nameof(subTopic));
            }

            NodeName = nodeName;
            SubTopic = subTopic;
            LogicalName = logicalName;
        }
    }
}
