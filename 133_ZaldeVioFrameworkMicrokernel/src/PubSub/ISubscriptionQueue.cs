/*
 * A queue per subscriber and topic. TakeMessagesAsync fetches with a count limit and wait time,
 * optionally cancellable. ConsumeMessagesAsync accepts the messages or just their Guid ids.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    public interface ISubscriptionQueue
    {
        string SubscriberId { get; }
        string Topic { get; }

        Task<IEnumerable<QueuedMessage>> TakeMessagesAsync(int maxQty, TimeSpan maxWaitTime);
        Task<IEnumerable<QueuedMessage>> TakeMessagesAsync(int maxQty, TimeSpan maxWaitTime, CancellationToken cancellationToken);
        Task ConsumeMessagesAsync(IEnumerable<QueuedMessage> messages);
        Task ConsumeMessagesAsync(IEnumerable<Guid> messageIds);
    }
}
