/*
 * A disposable HTTP subscription session identified by id, topic and subscriber, with last access
 * time and last sent event id. Events are taken with a wait limit, count and optional last id,
 * then consumed. Locking is awaited, while unlocking is synchronous.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    public interface IHttpSubscriptionSession : IDisposable
    {
        Guid SessionId { get; }
        string Topic { get; }
        string SubscriberId { get; }
        DateTime LastAccess { get; }
        int LastSentEventId { get; }
        Task<IEnumerable<HttpEvent>> TakeEventsAsync(TimeSpan maxWaitTime, int maxQty, int? lastEventId = null);
        Task ConsumeEventsAsync(IEnumerable<HttpEvent> events);
        Task LockSessionAsync();
        void UnlockSession();
    }
}
