using System;
using ZaldeVio.Contracts.ORB.Messages;

namespace ZaldeVio.Plugin.ORB.Services.MessageHub
{
    public interface IMessageHubHandler
    {
        void Subscribe<TMessage>(string topic, object filters, Action<TMessage> callback);
        void ForwardMessage(MessageOrbBase msg);
    }
}
