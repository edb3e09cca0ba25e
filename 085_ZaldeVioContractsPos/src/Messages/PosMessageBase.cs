using System;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.Pos.Messages
{
    /// <summary>
    /// Message to be sent between the Pos
    /// </summary>
    public class PosMessageBase : MessageBase
    {
        /// <summary>
        /// Base Topic for codebehind
        /// </summary>
        public new const string Topic = "PosMessages";

        /// <summary>
        /// Creates a new instance of this class with the minimum needed parameters;
        /// </summary>
        /// <param name="subTopic">Sub-Topic of the messages, should use the "tree" notation like "/subject/verb" for dynamic message, the constants defined must follow this structure</param>
        /// <param name="nodeName">Name of the Codebehind node</param>
        /// <param name="posId">Id of the Pos</param>
        public PosMessageBase(string subTopic, string nodeName, int posId)
            : base(Topic)
        {
            // Whitespace-only values are rejected as well, since a message needs a real sub-topic
            // to be told apart.
            if (string.IsNullOrWhiteSpace(subTopic))
            {
                throw new ArgumentException("Required argument", "subTopic");
            }
            // NodeName identifies the sender and is required; posId is not checked, so 0 or a
            // negative value passes.
            if (string.IsNullOrWhiteSpace(nodeName))
            {
                throw new ArgumentException("Required argument", "nodeName");
            }

            NodeName = nodeName;
            PosId = posId;
            // All three are settable properties, so they can still be changed after construction
            // without these checks.
            SubTopic = subTopic;
        }
        /// <summary>
        /// Id of the Pos emitting this message
        /// </summary>
        public int PosId
        {
            get;
            set;
        }

        /// <summary>
        /// Name of the Codebehind emitting this message
        /// </summary>
        public string NodeName
        {
            get;
            set;
        }

        /// <summary>
        /// Sub-Topic of this message
        /// </summary>
        public string SubTopic
        {
            get; 
            set;
        }
    }
}
