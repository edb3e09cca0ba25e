using System;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.Scanner.Messages
{
    public class ScannerMessageBase : MessageBase
    {
        /// <summary>
        /// Every scanner message is published on this one topic; SubTopic tells the kinds apart.
        /// </summary>
        public const string ScannerTopic = "Scanner";

        public string NodeName { get; set; }

        /// <summary>
        /// Logical name of the device, when a node has more than one scanner.
        /// </summary>
        public string LogicalName { get; set; }

        public string SubTopic { get; set; }

        /// <summary>
        /// Node name and subtopic are required: blank values throw ArgumentException.
        /// </summary>
        protected ScannerMessageBase(string nodeName, string subTopic, string logicalName = null) : base(ScannerTopic)
        {
            if (string.IsNullOrWhiteSpace(nodeName))
                throw new ArgumentException(string.Format("The '{0}' parameter must be specified", nameof(nodeName)), nameof(nodeName));

            if (string.IsNullOrWhiteSpace(subTopic))
                throw new ArgumentException(string.Format("The '{0}' parameter must be specified", nameof(subTopic)), nameof(subTopic));

            NodeName = nodeName;
            SubTopic = subTopic;
            LogicalName = logicalName;
        }
    }
}
