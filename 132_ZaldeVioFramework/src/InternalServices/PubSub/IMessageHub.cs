/*
 * Publishes messages as JSON or as MessageBase objects, and subscribes typed callbacks by topic,
 * with optional JSON or object filters and durable options.
 */
namespace ZaldeVio.Framework.InternalServices.PubSub
{
    using System.Threading.Tasks;

    public interface IMessageHub
    {
        Task<int> PublishAsync(string jsonMessage);

        Task<int> PublishAsync(MessageBase message);

        void Subscribe<TMessage>(string topic, System.Action<TMessage> callback);

        /// <summary>
        /// A null filter argument binds to this string overload, since string converts to object
        /// and so is the better match; the SubscribeDurable pair resolves the same way.
        /// </summary>
        void Subscribe<TMessage>(string topic, string jsonFilters, System.Action<TMessage> callback);

        void Subscribe<TMessage>(string topic, object filters, System.Action<TMessage> callback);

        void SubscribeDurable<TMessage>(string topic, string jsonFilters, System.Action<TMessage> callback,
            SubscriptionOptions options = null);

        void SubscribeDurable<TMessage>(string topic, object filters, System.Action<TMessage> callback,
            SubscriptionOptions options = null);

        void Unsubscribe(string topic);

        void UnsubscribeAll();
    }
}
