/*
 * Delivers pub/sub messages for one subscriber to a callback through an in-memory queue that a
 * background task drains. The constructor starts the consumer at once. HandleMessageImplAsync only
 * enqueues, so publishers never wait on the callback, and it trims the queue when it grows past
 * the configured maximum. The consumer takes one message at a time, runs the callback on its own
 * task and awaits it, so this subscription's callbacks run one after another.
 * CancelConsumerThreadIfAny disposes the queue and then blocks until the consumer task has ended.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.Async;
using ZaldeVio.Framework.Microkernel.Exceptions;
using ZaldeVio.Framework.Microkernel.Utility;
using Newtonsoft.Json.Linq;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    internal class CallbackMessageSubscription : SubscriptionBase
    {
        /// <summary>
        /// Format arguments are the topic, the number of dropped messages and the subscriber id.
        /// </summary>
        private const string MessageOverflowMessage = "Volatile subscription queue for topic {0} reached maximum size. {1} message(s) for " +
                "Subscriber {2} will be lost.";

        private const string CancellationRequestedMessage = "Cancellation was requested for stopping thread of volatile subscription for topic " +
                                                            "'{0}' whose subscriber is identified by '{1}'.";

        /// <summary>
        /// Topic on which the subscription has been registered.
        /// </summary>
        private readonly String _topic;

        /// <summary>
        /// Logger this subscription should write the messages to.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Internal task to consume queue messages.
        /// </summary>
        private readonly Task _consumerTask;

        /// <summary>
        /// Options for the subscription.
        /// </summary>
        private readonly SubscriptionOptions _subscriptionOptions = new SubscriptionOptions();

        /// <summary>
        /// An inmemory message queue.
        /// </summary>
        private readonly AsyncQueue<VolatileMessage> _messageQueue = new AsyncQueue<VolatileMessage>();

        public CallbackMessageSubscription(string subscriberId, string topic, SubscribeCallback callback, JObject jsonFilters, ILogger logger)
            : base(subscriberId, jsonFilters)
        {
            _topic = topic;
            _logger = logger;
            // Topic and logger are assigned before the consumer starts because the consumer's
            // logging reads them.
            _consumerTask = StartConsumerTask(callback);
        }

        private string Topic
        {
            get { return _topic; }
        }

        private ILogger Logger
        {
            get { return _logger; }
        }

        private Task ConsumerTask
        {
            get { return _consumerTask; }
        }

        private SubscriptionOptions Options
        {
            get { return _subscriptionOptions; }
        }

        private AsyncQueue<VolatileMessage> MessageQueue
        {
            get { return _messageQueue; }
        }

        /// <summary>
        /// The consumer loop runs only while the queue is not completed, so the queue is disposed
        /// first to give that loop a way to end before Wait blocks on it.
        /// </summary>
        public override void CancelConsumerThreadIfAny()
        {
            Logger.WriteDebug(CancellationRequestedMessage.Fmt(Topic, SubscriberId));
            Dispose();
            ConsumerTask.Wait();
        }

        public override void Dispose()
        {
            MessageQueue.Dispose();
        }

        /// <summary>
        /// Returns false without queueing once the consumer task has completed. Otherwise it
        /// returns true, even when the overflow trim then drops messages.
        /// </summary>
        protected override Task<bool> HandleMessageImplAsync(JObject jsonMessage, string jsonStringMessage, bool fromRemote)
        {
            // Ignore if the consumer thread has finished
            if (ConsumerTask.IsCompleted) return Utility.Tasks.False;

            var message = new VolatileMessage
            {
                FromRemote = fromRemote,
                Message = jsonStringMessage,
            };

            MessageQueue.Enqueue(message);
            // The check runs after the enqueue, so the queue can hold one more than
            // MaxQueuedMessages until the trim runs.
            if (MessageQueue.Count > Options.MaxQueuedMessages)
                DeleteOverflow();

            return Utility.Tasks.True;
        }

        private void DeleteOverflow()
        {
            // Example: with a limit of 100 and 103 queued, count is 3 and up to 3 messages are
            // dequeued; the log reports how many were actually removed.
            var count = MessageQueue.Count - Options.MaxQueuedMessages;
            var dequeued = MessageQueue.DequeueMany(count).Count();
            Logger.WriteDebug(MessageOverflowMessage.Fmt(Topic, dequeued, SubscriberId));
        }

        /// <summary>
        /// Consumes the queued messages in a separate task and returns the task.
        /// </summary>
        /// <param name="callback">The passed callback.</param>
        /// <returns>The topic consumer task.</returns>
        private async Task StartConsumerTask(SubscribeCallback callback)
        {
            // Yielding first lets the constructor return before the loop starts, so the loop
            // continues asynchronously instead of inside the constructor call.
            await TaskEx.Yield();
            while (!MessageQueue.IsCompleted)
            {
                var result = await MessageQueue.TryDequeueAsync();
                // A failed dequeue just loops back to the IsCompleted check.
                if (!result.Success) continue;
                try
                {
                    var completedInTime = true;
                    // The callback runs on its own task so the timeout can fire while it is still
                    // running.
                    var callbackTask = TaskEx.Run(() => callback(result.Item.Message, result.Item.FromRemote));
                    try
                    {
                        await callbackTask.TimeoutAfter(CallbackTimeout);
                    }
                    catch (TaskTimeoutException)
                    {
                        _logger.Write(Logging.LogId.TimeoutReachedForCallbackOnSubscription, SubscriberId, _topic, CallbackTimeout);
                        completedInTime = false;
                    }
                    // A timeout only produces a log entry. The loop still waits for the slow
                    // callback to finish, so later messages are held back until it does, and any
                    // exception it throws reaches the outer catch.
                    if (!completedInTime)
                        await callbackTask;
                }
                catch (Exception ex)
                {
                    // Callback failures are logged and the loop moves on to the next message.
                    Logger.Write(Logging.LogId.ErrorWhileProcessingMessageOnTopic, Topic, SubscriberId, ex.Message);
                }
            }
        }

        internal class VolatileMessage
        {
            public string Message { get; set; }

            public bool FromRemote { get; set; }
        }
    }
}
