/*
 * Declares the publish/subscribe hub. Messages are published as JSON strings or MessageBase
 * objects, each synchronously or as a task returning an int. Subscribers are keyed by a string or
 * by a plugin Guid. Plain subscriptions deliver through a SubscribeCallback. Durable ones either
 * use a callback or return an ISubscriptionQueue to poll.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    /// <summary>
    /// The callback gets the raw JSON text and whether the message came from a remote source.
    /// </summary>
    public delegate void SubscribeCallback(string jsonMessage, bool fromRemote);
    
    public interface IMessageHubService
    {
        event Action SubscriptionsFiltersChanged;

        /// <summary>
        /// fromRemote defaults to false, so callers that omit it publish as local.
        /// </summary>
        int Publish(string jsonMessage, bool fromRemote = false);
        Task<int> PublishAsync(string jsonMessage, bool fromRemote = false);

        int Publish(InternalServices.PubSub.MessageBase message);
        Task<int> PublishAsync(InternalServices.PubSub.MessageBase message);

        /// <summary>
        /// toForward defaults to false here and in the durable overloads that return a queue.
        /// </summary>
        ISubscription Subscribe(
            string subscriberId,
            string topic,
            string jsonFilters,
            SubscribeCallback callback,
            bool toForward = false
        );

        void Subscribe(
            Guid pluginId,
            string topic,
            string jsonFilters,
            SubscribeCallback callback
        );
        /// <summary>
        /// Same as the overload above, with an extra suffix string alongside the plugin id.
        /// </summary>
        void Subscribe(
            Guid pluginId,
            string suffix,
            string topic,
            string jsonFilters,
            SubscribeCallback callback
        );

        void SubscribeDurable(
            Guid pluginId,
            string topic,
            string jsonFilters,
            InternalServices.PubSub.SubscriptionOptions options,
            SubscribeCallback callback
        );

        ISubscriptionQueue SubscribeDurable(
            string subscriberId,
            string topic,
            string jsonFilters,
            InternalServices.PubSub.SubscriptionOptions options,
            bool toForward = false
        );

        ISubscriptionQueue SubscribeDurable(
            string subscriberId,
            string topic,
            string jsonFilters,
            IMessageHubFilter filter,
            InternalServices.PubSub.SubscriptionOptions options,
            bool toForward = false
        );

        void Unsubscribe(string subscriberId, string topic, bool @explicit = true);
        void Unsubscribe(Guid pluginId, string topic);

        void UnsubscribeAll(string subscriberId);
        void UnsubscribeAll(Guid pluginId);

        IDictionary<string, IEnumerable<JObject>> GetSubscribedTopics();
        IDictionary<string, IEnumerable<JObject>> GetForwardingSubscribedTopics();
    }
}
