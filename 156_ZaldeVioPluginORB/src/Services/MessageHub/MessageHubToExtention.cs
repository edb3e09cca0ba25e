/*
 * Message hub handler that publishes every forwarded message under the "BumpOrderMessage" topic.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.ORB.Messages;

namespace ZaldeVio.Plugin.ORB.Services.MessageHub
{
    [Export(typeof(MessageHubToExtention))]
    public class MessageHubToExtention : MessageHub
    {
        protected override void SetTopic(MessageOrbBase msg)
        {
            msg.Topic = "BumpOrderMessage";
        }
    }
}
