using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZaldeVio.Framework.Microkernel.Utility;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    /// <summary>
    /// Basic implementation of HTTP subscription session
    /// </summary>
    public abstract class HttpSubscriptionSessionBase : IHttpSubscriptionSession
    {
        /// <summary>
        /// Gets sequence number of the last event that was read and to be submitted to client
        /// </summary>
        public int LastSentEventId { get; protected set; }

        /// <summary>
        /// Gets session unique identifier
        /// </summary>
        public Guid SessionId { get; protected set; }

        /// <summary>
        /// Gets time of the last session ownership
        /// </summary>
        public DateTime LastAccess { get; protected set; }

        /// <summary>
        /// Gets topic to which this session is attached
        /// </summary>
        public virtual string Topic { get; protected set; }

        /// <summary>
        /// Gets subscriber identifier
        /// </summary>
        public virtual string SubscriberId { get; protected set; }

        /// <summary>
        /// Releases the resources
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Starts signalled so the first caller gets the lock at once; AutoResetEvent then admits
        /// only one waiter per Set.
        /// </summary>
        private readonly AutoResetEvent _lock = new AutoResetEvent(true);
        /// <summary>
        /// Upper bound on how long a caller waits for a session held by another reader.
        /// </summary>
        private static readonly TimeSpan MaxLockWaitTime = TimeSpan.FromHours(1);

        /// <summary>
        /// Lock the session to prevent concurrent receive events
        /// </summary>
        public virtual Task LockSessionAsync()
        {
            // With an AutoResetEvent, every successful wait must be paired with exactly one
            // UnlockSession, or later takers block until the wait limit.
            return _lock.WaitOneAsync(MaxLockWaitTime);
        }

        /// <summary>
        /// Unlock session after events are received
        /// </summary>
        public virtual void UnlockSession()
        {
            // Calling this without holding the lock leaves the event signalled, so two later
            // callers can both get in.
            _lock.Set();
        }

        /// <summary>
        /// Takes events from the session
        /// </summary>
        /// <param name="maxWaitTime">Maximum amount of time to wait for events</param>
        /// <param name="maxQty">Maximum quantity of events to take</param>
        /// <param name="lastEventId">Sequence number of the last event, that was read and was to be submitted to client. If null, then the next event waiting is considered the same</param>
        /// <returns>Event(s) on the session's topic</returns>
        public abstract Task<IEnumerable<HttpEvent>> TakeEventsAsync(TimeSpan maxWaitTime, int maxQty, int? lastEventId = null);

        /// <summary>
        /// Removes specified events from session
        /// </summary>
        public abstract Task ConsumeEventsAsync(IEnumerable<HttpEvent> events);
    }
}
