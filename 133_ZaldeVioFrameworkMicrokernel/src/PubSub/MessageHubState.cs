using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    /// <summary>
    /// Represents the in-memory state of the message hub.
    /// </summary>
    [DataContract]
    internal class MessageHubState
    {
        /// <summary>
        /// The id this instance uses to generate new message ids.
        /// </summary>
        [DataMember]
        public Guid MessageIdSeed { get; set; }

        /// <summary>
        /// The next message id this instance uses in to generate messages version 5.
        /// </summary>
        [DataMember]
        public long MessageIdSeq { get; set; }

        /// <summary>
        /// Fixed key under which this state document is stored, so every start finds the same seed
        /// and sequence instead of creating a new one.
        /// </summary>
        public static readonly string DocumentId = "MessageHubState/Microkernel";
    }
}
