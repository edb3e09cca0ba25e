/*
 * Base pub/sub message for POS UI traffic. It always publishes under the fixed PosUiMessages topic
 * and carries a required sub-topic and node name plus a POS id.
 */
using System;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.Pos.UI
{
    [Serializable]
    public class UiMessageBase : MessageBase
    {
        public const string Topic = "PosUiMessages";

        /// <summary>
        /// Rejects a null, empty or whitespace-only subTopic or nodeName with ArgumentException.
        /// PosId is not checked, so zero or negative values pass through.
        /// </summary>
        public UiMessageBase(string subTopic, string nodeName, int posId) : base(Topic)
        {
            if (string.IsNullOrWhiteSpace(subTopic))
            {
                throw new ArgumentException("Required argument", "subTopic");
            }
            if (string.IsNullOrWhiteSpace(nodeName))
            {
                throw new ArgumentException("Required argument", "nodeName");
            }

            NodeName = nodeName;
            PosId = posId;
            SubTopic = subTopic;
        }

        public int PosId { get; set; }
        public string NodeName { get; set; }
        public string SubTopic { get; set; }

        public string ServerDateTime
        {
            // Recomputed on every read from the local clock. The format is a four-digit year,
            // month and day, a T, then a 24-hour time with milliseconds, and no time-zone offset.
            get { return DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff");}
        }
    }
}
