/*
 * Keeps an in-memory subscription for one topic, which is lost when the session ends. PostEvent
 * numbers each event and queues it. TakeEventsAsync long-polls the queue for a batch and records
 * the last id it handed out. A client whose reported last id differs from that record gets an
 * out-of-sync event instead of data. Once the queue reports completion, callers get StopListening.
 * ConsumeEventsAsync does nothing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using ZaldeVio.Framework.Microkernel.Async;

using Microsoft.Threading.Tasks;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    public sealed class VolatileHttpSubscriptionSession : HttpSubscriptionSessionBase
    {
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", MessageId = "ZaldeVio.Framework.Microkernel.PubSub.HttpSubscriptionSessionBase._sessionId")]
        public VolatileHttpSubscriptionSession(string topic)
        {
            SessionId = Guid.NewGuid();
            Topic = topic;
            // The subscriber id is just the string form of the new session guid.
            SubscriberId = SessionId.ToString();
            LastAccess = DateTime.UtcNow;
        }

        /// <summary>
        /// Starts at 0, so the first posted event gets id 1.
        /// </summary>
        private int _lastEventId = 0;

        private readonly AsyncQueue<HttpEvent> _queue = new AsyncQueue<HttpEvent>();

        public void PostEvent(string eventData)
        {
            // Event Ids are assigned to the events in FIFO order so that we detect events sent out of order.
            int eventId = Interlocked.Increment(ref _lastEventId);

            var httpEvent = new HttpEvent
                {
                    EventId = eventId,
                    EventName = Topic,
                    EventData = eventData
                };

            _queue.Enqueue(httpEvent);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public override async Task<IEnumerable<HttpEvent>> TakeEventsAsync(TimeSpan maxWaitTime, int maxQty, int? lastEventId = null)
        {
            LastAccess = DateTime.UtcNow;

            // Completion is checked before anything else, so a finished session never reports
            // out-of-sync.
            if (_queue.IsCompleted)
            {
                return new[]
                    {
                        HttpEvent.StopListening
                    };
            }

            // Example: a client reporting 3 while LastSentEventId is 5 receives outofsync(3, 5),
            // and nothing is dequeued. A null lastEventId skips this check.
            if (lastEventId.HasValue && lastEventId != LastSentEventId)
            {
                return new[]
                    {
                        HttpEvent.GetOutOfSyncEvent(lastEventId.Value, LastSentEventId)
                    };
            }

            // Waits up to maxWaitTime for the first event. On timeout it returns an empty batch,
            // or StopListening if the queue completed meanwhile.
            var dequeueResult = await _queue.TryDequeueAsync(maxWaitTime);

            if (!dequeueResult.Success)
            {
                return _queue.IsCompleted ? new[] { HttpEvent.StopListening } : Enumerable.Empty<HttpEvent>();
            }

            var result = new List<HttpEvent> { dequeueResult.Item };

            HttpEvent item;

            // The pre-decrement counts the first event. With maxQty 3 this takes it plus at most 2
            // more that are already waiting; with maxQty 1 or less it takes only the first. It
            // never blocks.
            while ((--maxQty > 0) && _queue.TryDequeue(out item))
            {
                result.Add(item);
            }

            // Records the newest id sent, which the client's next lastEventId is compared against.
            var lastEvent = result.LastOrDefault(a => a.EventId.HasValue);
            if (lastEvent != null && lastEvent.EventId.HasValue)
            {
                LastSentEventId = lastEvent.EventId.Value;
            }

            return result;
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "This is an inherited method and Volatile session does not need an implementation.")]
        public override Task ConsumeEventsAsync(IEnumerable<HttpEvent> events)
        {
            // Returns an already-completed task.
            return TaskEx.FromResult(true);
        }

        public override void Dispose()
        {
            _queue.Dispose();
        }
    }
}
