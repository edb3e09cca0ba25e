using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZaldeVio.Framework.Microkernel.Async;
using ZaldeVio.Framework.Microkernel.Debounce;
using Xunit;

namespace ZaldeVio.Microkernel.Tests
{
    public class AsyncTests
    {
        [Fact]
        public void Debouncer_runs_once_after_a_burst_with_the_values_of_the_burst()
        {
            var batches = new List<ISet<int>>();
            var done = new ManualResetEventSlim();
            var debounced = new Debouncer().Debounce<int>(values => { batches.Add(values); done.Set(); }, 100);

            debounced(1);
            debounced(2);
            debounced(1);

            Assert.True(done.Wait(TimeSpan.FromSeconds(5)));
            Thread.Sleep(300);
            Assert.Single(batches);
            Assert.Equal(new[] { 1, 2 }, batches[0].OrderBy(v => v));
        }

        [Fact]
        public void Async_queue_hands_items_out_in_order_to_a_waiting_consumer()
        {
            using (var queue = new AsyncQueue<string>())
            {
                queue.Enqueue("a");
                queue.Enqueue("b");
                Assert.Equal("a", queue.TryDequeueAsync().Result.Item);
                Assert.Equal(new[] { "b" }, queue.DequeueMany(5).ToArray());

                // A consumer retries until it gets an item, as the subscriptions do: a wake-up
                // may find the queue empty.
                var consumer = Task.Run(async () =>
                {
                    while (true)
                    {
                        var result = await queue.TryDequeueAsync(TimeSpan.FromSeconds(5));
                        if (result.Success) return result.Item;
                    }
                });
                Thread.Sleep(100);
                Assert.False(consumer.IsCompleted);
                queue.Enqueue("c");
                Assert.True(consumer.Wait(TimeSpan.FromSeconds(5)));
                Assert.Equal("c", consumer.Result);
            }
        }

        [Fact]
        public void A_set_after_a_timed_out_wait_and_the_end_of_adding_wake_the_next_waiter()
        {
            using (var signal = new AsyncAutoResetEventSingle())
            {
                Assert.False(signal.WaitAsync(TimeSpan.FromMilliseconds(50)).Result);
                signal.Set();
                Assert.True(signal.WaitAsync(TimeSpan.FromSeconds(5)).Result);
            }

            using (var queue = new AsyncQueue<string>())
            {
                var consumer = queue.TryDequeueAsync();
                Thread.Sleep(100);
                queue.CompleteAdding();
                Assert.True(consumer.Wait(TimeSpan.FromSeconds(5)));
                Assert.False(consumer.Result.Success);
            }
        }
    }
}
