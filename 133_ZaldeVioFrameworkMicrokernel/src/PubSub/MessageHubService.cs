using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Microkernel.Logging;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    /// <summary>
    /// The message hub of the instance. A message is a json object whose "Topic" property names its
    /// topic; it is handed to every subscription of that topic whose json filter it matches (see
    /// <see cref="JsonFilterMatcher"/>). Publish returns how many subscriptions took the message.
    /// Volatile subscriptions call back on their own consumer task; durable ones keep the messages
    /// in the persistence until the subscriber consumes them. A subscriber has at most one
    /// subscription per topic: subscribing again replaces it.
    /// </summary>
    [Export(typeof(IMessageHubService))]
    public class MessageHubService : MarshalByRefObject, IMessageHubService
    {
        private const string TopicPropertyName = "Topic";

        private readonly ConcurrentDictionary<string, ConcurrentDictionary<string, ISubscription>> _subscriptionsByTopic =
            new ConcurrentDictionary<string, ConcurrentDictionary<string, ISubscription>>();

        private readonly Guid _messageIdSeed = Guid.NewGuid();
        private long _messageIdSeq = DateTime.UtcNow.Ticks;

        [Import]
        public ILogger Logger { get; set; } = EmptyLogger.Instance;

        /// <summary>The persistence of the durable queues.</summary>
        [Import(AllowDefault = true)]
        public IPersistence Persistence { get; set; }

        public event Action SubscriptionsFiltersChanged;

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public int Publish(string jsonMessage, bool fromRemote = false)
        {
            return PublishAsync(jsonMessage, fromRemote).Result;
        }

        public async Task<int> PublishAsync(string jsonMessage, bool fromRemote = false)
        {
            var message = JObject.Parse(jsonMessage);
            var topic = (string)message[TopicPropertyName];
            if (string.IsNullOrEmpty(topic))
            {
                throw new InvalidDataException("The message has no \"{0}\" property.".Fmt(TopicPropertyName));
            }

            ConcurrentDictionary<string, ISubscription> subscriptions;
            if (!_subscriptionsByTopic.TryGetValue(topic, out subscriptions))
            {
                return 0;
            }

            var results = await TaskEx.WhenAll(subscriptions.Values.ToArray().Select(s => HandleSafelyAsync(s, topic, message, jsonMessage, fromRemote)));
            return results.Count(handled => handled);
        }

        public int Publish(MessageBase message)
        {
            return Publish(Serialize(message));
        }

        public Task<int> PublishAsync(MessageBase message)
        {
            return PublishAsync(Serialize(message));
        }

        public ISubscription Subscribe(string subscriberId, string topic, string jsonFilters, SubscribeCallback callback, bool toForward = false)
        {
            var subscription = new CallbackMessageSubscription(subscriberId, topic, callback, ParseFilters(jsonFilters), Logger) { IsForwarding = toForward };
            Register(topic, subscription);
            return subscription;
        }

        public void Subscribe(Guid pluginId, string topic, string jsonFilters, SubscribeCallback callback)
        {
            Subscribe(pluginId.ToString(), topic, jsonFilters, callback);
        }

        public void Subscribe(Guid pluginId, string suffix, string topic, string jsonFilters, SubscribeCallback callback)
        {
            Subscribe(pluginId + suffix, topic, jsonFilters, callback);
        }

        public void SubscribeDurable(Guid pluginId, string topic, string jsonFilters, SubscriptionOptions options, SubscribeCallback callback)
        {
            var queue = (DurableSubscription)SubscribeDurable(pluginId.ToString(), topic, jsonFilters, null, options);
            queue.StartDelivery(callback);
        }

        public ISubscriptionQueue SubscribeDurable(string subscriberId, string topic, string jsonFilters, SubscriptionOptions options, bool toForward = false)
        {
            return SubscribeDurable(subscriberId, topic, jsonFilters, null, options, toForward);
        }

        public ISubscriptionQueue SubscribeDurable(string subscriberId, string topic, string jsonFilters, IMessageHubFilter filter, SubscriptionOptions options, bool toForward = false)
        {
            if (Persistence == null)
            {
                throw new InvalidOperationException("Durable subscriptions need the persistence, and none is loaded.");
            }

            var subscription = new DurableSubscription(this, subscriberId, topic, ParseFilters(jsonFilters), filter, options ?? new SubscriptionOptions()) { IsForwarding = toForward };
            Register(topic, subscription);
            return subscription;
        }

        public void Unsubscribe(string subscriberId, string topic, bool @explicit = true)
        {
            ConcurrentDictionary<string, ISubscription> subscriptions;
            ISubscription subscription;
            if (_subscriptionsByTopic.TryGetValue(topic, out subscriptions) && subscriptions.TryRemove(subscriberId, out subscription))
            {
                var durable = subscription as DurableSubscription;
                if (durable != null && @explicit)
                {
                    durable.Clear();
                }

                subscription.Unsubscribe();
                OnSubscriptionsFiltersChanged();
            }
        }

        public void Unsubscribe(Guid pluginId, string topic)
        {
            foreach (var subscriberId in SubscriberIdsOf(pluginId, topic))
            {
                Unsubscribe(subscriberId, topic);
            }
        }

        public void UnsubscribeAll(string subscriberId)
        {
            foreach (var topic in _subscriptionsByTopic.Keys.ToArray())
            {
                Unsubscribe(subscriberId, topic);
            }
        }

        public void UnsubscribeAll(Guid pluginId)
        {
            foreach (var topic in _subscriptionsByTopic.Keys.ToArray())
            {
                Unsubscribe(pluginId, topic);
            }
        }

        public IDictionary<string, IEnumerable<JObject>> GetSubscribedTopics()
        {
            return GetTopics(forwarding: false);
        }

        public IDictionary<string, IEnumerable<JObject>> GetForwardingSubscribedTopics()
        {
            return GetTopics(forwarding: true);
        }

        /// <summary>Ids that sort in the order they are made, also across restarts.</summary>
        internal Guid NewMessageId()
        {
            var seq = Interlocked.Increment(ref _messageIdSeq);
            var seed = _messageIdSeed.ToByteArray();
            return new Guid((int)(seq >> 32), (short)(seq >> 16), (short)seq, seed[8], seed[9], seed[10], seed[11], seed[12], seed[13], seed[14], seed[15]);
        }

        private IEnumerable<string> SubscriberIdsOf(Guid pluginId, string topic)
        {
            ConcurrentDictionary<string, ISubscription> subscriptions;
            var id = pluginId.ToString();
            return _subscriptionsByTopic.TryGetValue(topic, out subscriptions)
                ? subscriptions.Keys.Where(key => key.StartsWith(id, StringComparison.OrdinalIgnoreCase)).ToArray()
                : new string[0];
        }

        private IDictionary<string, IEnumerable<JObject>> GetTopics(bool forwarding)
        {
            return _subscriptionsByTopic
                .Select(pair => new { Topic = pair.Key, Subscriptions = pair.Value.Values.Where(s => s.IsForwarding == forwarding).ToArray() })
                .Where(t => t.Subscriptions.Length != 0)
                .ToDictionary(t => t.Topic, t => (IEnumerable<JObject>)t.Subscriptions.Select(s => s.JsonFilter).Where(f => f != null).ToArray());
        }

        private void Register(string topic, ISubscription subscription)
        {
            var subscriptions = _subscriptionsByTopic.GetOrAdd(topic, _ => new ConcurrentDictionary<string, ISubscription>(StringComparer.Ordinal));
            ISubscription previous = null;
            subscriptions.AddOrUpdate(subscription.SubscriberId, subscription, (key, old) =>
            {
                previous = old;
                return subscription;
            });
            if (previous != null && !ReferenceEquals(previous, subscription))
            {
                previous.Unsubscribe();
            }

            subscription.OnSubscriptionRegistered();
            OnSubscriptionsFiltersChanged();
        }

        private async Task<bool> HandleSafelyAsync(ISubscription subscription, string topic, JObject message, string jsonMessage, bool fromRemote)
        {
            try
            {
                return await subscription.HandleMessageAsync(message, jsonMessage, fromRemote);
            }
            catch (Exception ex)
            {
                Logger.Write(Logging.LogId.ErrorWhileProcessingMessageOnTopic, topic, subscription.SubscriberId, ex.Message);
                return false;
            }
        }

        private void OnSubscriptionsFiltersChanged()
        {
            var handler = SubscriptionsFiltersChanged;
            if (handler != null)
            {
                Utils.IgnoreErrors(handler);
            }
        }

        private static JObject ParseFilters(string jsonFilters)
        {
            return string.IsNullOrWhiteSpace(jsonFilters) ? null : JObject.Parse(jsonFilters);
        }

        private static string Serialize(MessageBase message)
        {
            return JsonConvert.SerializeObject(message, MessageHubJsonSerializerSettings.Instance);
        }

        /// <summary>
        /// A durable subscription: matching messages are stored under
        /// QueuedMessages/{topic}/{subscriber}/ until the subscriber consumes them; past
        /// MaxQueuedMessages the oldest are dropped. With a callback (plugin subscriptions) a task
        /// delivers them in order; a message whose callback throws is moved to the failed
        /// messages.
        /// </summary>
        internal class DurableSubscription : SubscriptionBase, ISubscriptionQueue
        {
            private readonly MessageHubService _hub;
            private readonly IMessageHubFilter _filter;
            private readonly SubscriptionOptions _options;
            private readonly PersistedMessages<QueuedMessage> _queued;
            private readonly PersistedMessages<FailedMessage> _failed;
            private readonly Async.AsyncAutoResetEventSingle _messageArrived = new Async.AsyncAutoResetEventSingle();
            private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();
            private Task _deliveryTask;

            public DurableSubscription(MessageHubService hub, string subscriberId, string topic, JObject jsonFilter, IMessageHubFilter filter, SubscriptionOptions options)
                : base(subscriberId, jsonFilter)
            {
                _hub = hub;
                _filter = filter;
                _options = options;
                Topic = topic;
                _queued = new PersistedMessages<QueuedMessage>(hub.Persistence, topic, subscriberId, false);
                _failed = new PersistedMessages<FailedMessage>(hub.Persistence, topic, subscriberId, true);
            }

            public string Topic { get; private set; }

            public override bool IsDurable => true;

            protected override async Task<bool> HandleMessageImplAsync(JObject jsonMessage, string jsonStringMessage, bool fromRemote)
            {
                if (_filter != null && !_filter.Filter(jsonMessage, fromRemote))
                {
                    return false;
                }

                var id = _hub.NewMessageId();
                await _queued.AddAsync(new QueuedMessage
                {
                    MessageId = id,
                    OriginalMessageId = id,
                    Topic = Topic,
                    SubscriberId = SubscriberId,
                    Message = jsonStringMessage,
                    FromRemote = fromRemote,
                    PublishedAt = DateTime.UtcNow
                });

                var overflow = _queued.Count - _options.MaxQueuedMessages;
                if (overflow > 0)
                {
                    await _queued.DeleteAsync((await _queued.TakeAsync(overflow)).Select(m => m.MessageId).ToArray());
                }

                _messageArrived.Set();
                return true;
            }

            public Task<IEnumerable<QueuedMessage>> TakeMessagesAsync(int maxQty, TimeSpan maxWaitTime)
            {
                return TakeMessagesAsync(maxQty, maxWaitTime, CancellationToken.None);
            }

            public async Task<IEnumerable<QueuedMessage>> TakeMessagesAsync(int maxQty, TimeSpan maxWaitTime, CancellationToken cancellationToken)
            {
                var deadline = DateTime.UtcNow + maxWaitTime;
                while (true)
                {
                    if (_cancellation.IsCancellationRequested) throw new ObjectDisposedException(GetType().Name);
                    var messages = (await _queued.TakeAsync(maxQty)).ToArray();
                    var remaining = deadline - DateTime.UtcNow;
                    if (messages.Length != 0 || remaining <= TimeSpan.Zero || cancellationToken.IsCancellationRequested)
                    {
                        return messages;
                    }

                    await _messageArrived.WaitAsync(remaining);
                }
            }

            public Task ConsumeMessagesAsync(IEnumerable<QueuedMessage> messages)
            {
                return ConsumeMessagesAsync(messages.Select(m => m.MessageId));
            }

            public Task ConsumeMessagesAsync(IEnumerable<Guid> messageIds)
            {
                return _queued.DeleteAsync(messageIds.ToArray());
            }

            public void Clear()
            {
                _queued.Clear();
            }

            internal void StartDelivery(SubscribeCallback callback)
            {
                _deliveryTask = TaskEx.Run(async () =>
                {
                    while (!_cancellation.IsCancellationRequested)
                    {
                        foreach (var message in await TakeMessagesAsync(50, TimeSpan.FromSeconds(5), _cancellation.Token))
                        {
                            try
                            {
                                callback(message.Message, message.FromRemote);
                            }
                            catch (Exception ex)
                            {
                                _hub.Logger.Write(MicrokernelLogs.ErrorCallingDurableSubscriptionCallback, Topic, SubscriberId, ex.Message);
                                var failed = message.CreateFailedCopy();
                                failed.Failed = true;
                                await _failed.AddAsync(failed);
                            }

                            await ConsumeMessagesAsync(new[] { message.MessageId });
                        }
                    }
                });
            }

            public override void CancelConsumerThreadIfAny()
            {
                _cancellation.Cancel();
                _messageArrived.Set();
            }

            public override void Dispose()
            {
                CancelConsumerThreadIfAny();
                _messageArrived.Dispose();
            }
        }
    }
}
