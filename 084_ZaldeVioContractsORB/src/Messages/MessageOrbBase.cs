/*
 * Base for ORB pub-sub messages, adding a settable Sender string.
 */
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.ORB.Messages
{
    public class MessageOrbBase: MessageBase
    {
        public string Sender { get; set; }
    }
}
