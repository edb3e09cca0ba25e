/*
 * Message hub handler that publishes every forwarded message under the "OrbUiMessages" topic.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.ORB.Messages;

namespace ZaldeVio.Plugin.ORB.Services.MessageHub
{
    [Export(typeof(MessageHubToFrontEnd))]
    public class MessageHubToFrontEnd : MessageHub
    {
        protected override void SetTopic(MessageOrbBase msg)
        {
            msg.Topic = "OrbUiMessages";
        }
    }
}
