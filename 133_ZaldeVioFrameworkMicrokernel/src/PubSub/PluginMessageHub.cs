using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Microkernel.DependencyResolver;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    /// <summary>
    /// A plugin's view of the message hub. It is copied into the plugin's domain, so messages are
    /// serialized and deserialized there; callbacks reach the hub through remotable wrappers. The
    /// plugin id is the subscriber id. Subscribing to a topic again replaces the subscription.
    /// </summary>
    [Serializable]
    public class PluginMessageHub : IMessageHub
    {
        private readonly IMessageHubService _messageHub;
        private readonly Guid _pluginId;

        public PluginMessageHub(IMessageHubService messageHub, Guid pluginId)
        {
            _messageHub = messageHub;
            _pluginId = pluginId;
        }

        public Task<int> PublishAsync(string jsonMessage)
        {
            // Tasks do not cross application domains: the hub is called synchronously on a pool thread.
            return TaskEx.Run(() => _messageHub.Publish(jsonMessage, false));
        }

        public Task<int> PublishAsync(MessageBase message)
        {
            return PublishAsync(JsonConvert.SerializeObject(message, MessageHubJsonSerializerSettings.Instance));
        }

        public void Subscribe<TMessage>(string topic, Action<TMessage> callback)
        {
            Subscribe(topic, (string)null, callback);
        }

        public void Subscribe<TMessage>(string topic, string jsonFilters, Action<TMessage> callback)
        {
            _messageHub.Subscribe(_pluginId, topic, jsonFilters, Wrap(callback));
        }

        public void Subscribe<TMessage>(string topic, object filters, Action<TMessage> callback)
        {
            Subscribe(topic, ToJson(filters), callback);
        }

        public void SubscribeDurable<TMessage>(string topic, string jsonFilters, Action<TMessage> callback, SubscriptionOptions options = null)
        {
            _messageHub.SubscribeDurable(_pluginId, topic, jsonFilters, options ?? new SubscriptionOptions(), Wrap(callback));
        }

        public void SubscribeDurable<TMessage>(string topic, object filters, Action<TMessage> callback, SubscriptionOptions options = null)
        {
            SubscribeDurable(topic, ToJson(filters), callback, options);
        }

        public void Unsubscribe(string topic)
        {
            _messageHub.Unsubscribe(_pluginId, topic);
        }

        public void UnsubscribeAll()
        {
            _messageHub.UnsubscribeAll(_pluginId);
        }

        private static SubscribeCallback Wrap<TMessage>(Action<TMessage> callback)
        {
            var wrapper = DelegateWrapper.Wrap<string, bool>((json, fromRemote) =>
                callback(typeof(TMessage) == typeof(string) ? (TMessage)(object)json : JsonConvert.DeserializeObject<TMessage>(json, MessageHubJsonSerializerSettings.Instance)));
            return wrapper.Handle;
        }

        private static string ToJson(object filters)
        {
            return filters == null ? null : filters as string ?? JsonConvert.SerializeObject(filters, MessageHubJsonSerializerSettings.Instance);
        }
    }

    /// <summary>Gives each plugin its message hub and its request-response message hub.</summary>
    [Export(typeof(IResolverProvider))]
    public class MessageHubResolverProvider : IResolverProvider
    {
        [Import]
        public IMessageHubService MessageHubService { get; set; }

        public T Resolve<T>(Guid pluginId, string key = null) where T : class
        {
            if (typeof(T) == typeof(IMessageHub))
            {
                return new PluginMessageHub(MessageHubService, pluginId) as T;
            }

            if (typeof(T) == typeof(IRequestResponseMessageHub))
            {
                return new PluginRequestResponseMessageHub(MessageHubService, pluginId) as T;
            }

            return null;
        }
    }
}
