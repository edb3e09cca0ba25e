using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Microkernel.PubSub;
using ZaldeVio.Sdk.Communicator.MessageHub;

namespace ZaldeVio.Plugins.Tests
{
    /// <summary>
    /// The hub of a kernel in a process of its own, as a station reaches it: messages are published to its messagehub/publish
    /// and each subscription is a session of 175's HTTP hub client. Holds what the plugins' hub classes
    /// (PluginMessageHub, PluginRequestResponseMessageHub) call to publish and subscribe.
    /// </summary>
    internal sealed class HttpMessageHubService : IMessageHubService
    {
        private readonly int _port;

        /// <summary>Each subscription holds a connection while it polls: more than the two a host gets by default.</summary>
        public HttpMessageHubService(int port)
        {
            _port = port;
            ServicePointManager.DefaultConnectionLimit = 100;
        }

        public event Action SubscriptionsFiltersChanged { add { } remove { } }

        public int Publish(string jsonMessage, bool fromRemote = false)
        {
            using (var client = new WebClient { Proxy = null })
                client.UploadString("http://127.0.0.1:" + _port + "/zaldevio/messagehub/publish", jsonMessage);
            return 1;
        }

        public Task<int> PublishAsync(string jsonMessage, bool fromRemote = false) => Task.Run(() => Publish(jsonMessage, fromRemote));

        public void Subscribe(Guid pluginId, string topic, string jsonFilters, SubscribeCallback callback) => Subscribe(pluginId, "", topic, jsonFilters, callback);

        public void Subscribe(Guid pluginId, string suffix, string topic, string jsonFilters, SubscribeCallback callback) =>
            new MessageHubHttpClient(new MessageHubHttpClientOptions(portNumber: _port))
                .Subscribe(new SubscriptionData { Topic = topic, Filters = JObject.Parse(jsonFilters ?? "{}") }, message => callback(message, false));

        public int Publish(MessageBase message) => throw new NotSupportedException();
        public Task<int> PublishAsync(MessageBase message) => throw new NotSupportedException();
        public ISubscription Subscribe(string subscriberId, string topic, string jsonFilters, SubscribeCallback callback, bool toForward = false) => throw new NotSupportedException();
        public void SubscribeDurable(Guid pluginId, string topic, string jsonFilters, SubscriptionOptions options, SubscribeCallback callback) => throw new NotSupportedException();
        public ISubscriptionQueue SubscribeDurable(string subscriberId, string topic, string jsonFilters, SubscriptionOptions options, bool toForward = false) => throw new NotSupportedException();
        public ISubscriptionQueue SubscribeDurable(string subscriberId, string topic, string jsonFilters, IMessageHubFilter filter, SubscriptionOptions options, bool toForward = false) => throw new NotSupportedException();
        public void Unsubscribe(string subscriberId, string topic, bool @explicit = true) => throw new NotSupportedException();
        public void Unsubscribe(Guid pluginId, string topic) => throw new NotSupportedException();
        public void UnsubscribeAll(string subscriberId) => throw new NotSupportedException();
        public void UnsubscribeAll(Guid pluginId) => throw new NotSupportedException();
        public IDictionary<string, IEnumerable<JObject>> GetSubscribedTopics() => throw new NotSupportedException();
        public IDictionary<string, IEnumerable<JObject>> GetForwardingSubscribedTopics() => throw new NotSupportedException();
    }
}
