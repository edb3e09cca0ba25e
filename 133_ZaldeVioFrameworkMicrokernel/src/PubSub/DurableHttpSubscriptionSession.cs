/*
 * Serves queued subscription messages to an HTTP client as events, numbering each one from a
 * per-session counter so the client can echo back the last id it saw. TakeEventsAsync first checks
 * that id against LastSentEventId, then waits on the queue and turns messages into numbered
 * events. ConsumeEventsAsync later acknowledges them by queue message id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    public class DurableHttpSubscriptionSession : HttpSubscriptionSessionBase
    {
        public DurableHttpSubscriptionSession(ISubscriptionQueue subscriptionQueue) : base()
        {
            this.LastAccess = DateTime.UtcNow;
            this.SessionId = Guid.NewGuid();

            _subscriptionQueue = subscriptionQueue;
        }

        public override string Topic => this._subscriptionQueue.Topic;

        public override string SubscriberId => this._subscriptionQueue.SubscriberId;

        private readonly ISubscriptionQueue _subscriptionQueue;

        public override async Task<IEnumerable<HttpEvent>> TakeEventsAsync(TimeSpan maxWaitTime, int maxQty, int? lastEventId = null)
        {
            this.LastAccess = DateTime.UtcNow;
            // An echoed id other than the last one sent, e.g. 5 when 7 was sent, returns only an
            // out-of-sync event and leaves the counter unchanged; a null id skips this check.
            if (lastEventId != null && lastEventId != this.LastSentEventId)
            {
                return new HttpEvent[] { HttpEvent.GetOutOfSyncEvent(lastEventId.Value, this.LastSentEventId) };
            }

            IEnumerable<QueuedMessage> results;
            try
            {
                results = await _subscriptionQueue.TakeMessagesAsync(maxQty, maxWaitTime);
            }
            catch (ObjectDisposedException)
            {
                return new HttpEvent[] { HttpEvent.StopListening };
            }

            // Refreshed again because the wait can last up to maxWaitTime.
            this.LastAccess = DateTime.UtcNow;
            // ToArray numbers the events once, here; a lazy Select would take new ids on every
            // enumeration.
            return results.Select(this.CreateHttpEvent).ToArray();
        }

        public override async Task ConsumeEventsAsync(IEnumerable<HttpEvent> events)
        {
            await _subscriptionQueue.ConsumeMessagesAsync(events.Select(i => i.MessageId).ToArray());
        }

        private HttpEvent CreateHttpEvent(QueuedMessage message)
        {
            // Pre-increment: with LastSentEventId at 7, this event gets 8 and the counter becomes
            // 8.
            return new HttpEvent()
            {
                EventId = ++this.LastSentEventId,
                EventName = message.Topic,
                EventData = message.Message,
                MessageId = message.MessageId,
            };
        }
    }
}
