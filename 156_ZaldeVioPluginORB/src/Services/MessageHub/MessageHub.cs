/*
 * Base for handlers that publish ORB messages to the message hub. Each subclass chooses the topic,
 * and ForwardMessage stamps the sender with the plugin's node name, or "ORB" when that is blank,
 * before publishing the message as JSON. Subscriptions go straight to the hub.
 */
using System;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.ORB.Messages;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework;
using Newtonsoft.Json;

namespace ZaldeVio.Plugin.ORB.Services.MessageHub
{
    public abstract class MessageHub : IMessageHubHandler
    {
        /// <summary>
        /// The logger.
        /// </summary>
        [Import]
        internal ILogger Logger;

        /// <summary>
        /// The message hub.
        /// </summary>
        [Import]
        internal IMessageHub MessageHubInstance;

        [Import]
        internal IPluginContext PluginContext;

        protected abstract void SetTopic(MessageOrbBase msg);

        private string ORBName => string.IsNullOrWhiteSpace(PluginContext.NodeName) ? "ORB" : PluginContext.NodeName;

        public virtual void Subscribe<TMessage>(string topic, object filters, Action<TMessage> callback)
        {
             MessageHubInstance.Subscribe(topic, filters, callback);
        }

        public virtual void ForwardMessage(MessageOrbBase msg)
        {
            if (msg == null)
                return;

            // Topic and sender are set before serializing, so both are part of the published JSON.
            SetTopic(msg);
            msg.Sender = ORBName;
            MessageHubInstance.PublishAsync(JsonConvert.SerializeObject(msg));
            
        }
    }
}
