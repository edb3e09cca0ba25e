/*
 * Pub/sub message carrying one Record; the parameterless constructor passes DefaultTopic to the
 * MessageBase constructor.
 */
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.SimplifiedStld.Model
{
    public class SimplifiedStldMessage : MessageBase
    {
        public static readonly string DefaultTopic = "SimplifiedSTLD";

        public SimplifiedStldMessage() : base(SimplifiedStldMessage.DefaultTopic) {}

        public Record Record { get; set; }
    }
}
