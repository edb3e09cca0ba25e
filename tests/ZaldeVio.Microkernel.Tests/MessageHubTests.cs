using System;
using System.Collections.Concurrent;
using System.Threading;
using ZaldeVio.Framework.Microkernel.PubSub;
using Xunit;

namespace ZaldeVio.Microkernel.Tests
{
    public class MessageHubTests
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

        [Fact]
        public void Published_message_reaches_the_subscribers_whose_filter_matches()
        {
            var hub = (IMessageHubService)Kernel.Compose(typeof(MessageHubService)).GetExportedValue<IMessageHubService>();
            var all = new BlockingCollection<string>();
            var red = new BlockingCollection<string>();
            hub.Subscribe("all", "Orders", null, (message, remote) => all.Add(message));
            hub.Subscribe("red", "Orders", "{\"Color\":\"red\"}", (message, remote) => red.Add(message));

            Assert.Equal(1, hub.Publish("{\"Topic\":\"Orders\",\"Color\":\"blue\"}", false));
            Assert.Equal(2, hub.Publish("{\"Topic\":\"Orders\",\"Color\":\"red\",\"Id\":7}", true));
            Assert.Equal(0, hub.Publish("{\"Topic\":\"Other\",\"Color\":\"red\"}", false));

            string message1, message2, redMessage;
            Assert.True(all.TryTake(out message1, Wait));
            Assert.True(all.TryTake(out message2, Wait));
            Assert.True(red.TryTake(out redMessage, Wait));
            Assert.Contains("blue", message1);
            Assert.Contains("\"Id\":7", redMessage);
            Assert.False(red.TryTake(out redMessage, TimeSpan.FromMilliseconds(200)));
            Assert.Equal(new[] { "Orders" }, hub.GetSubscribedTopics().Keys);
        }

        [Fact]
        public void Subscribing_again_replaces_and_unsubscribing_stops_delivery()
        {
            var hub = (IMessageHubService)Kernel.Compose(typeof(MessageHubService)).GetExportedValue<IMessageHubService>();
            int first = 0, second = 0;
            hub.Subscribe("s", "T", null, (m, r) => Interlocked.Increment(ref first));
            hub.Subscribe("s", "T", null, (m, r) => Interlocked.Increment(ref second));

            Assert.Equal(1, hub.Publish("{\"Topic\":\"T\"}", false));
            SpinWait.SpinUntil(() => Volatile.Read(ref second) == 1, Wait);

            hub.Unsubscribe("s", "T");
            Assert.Equal(0, hub.Publish("{\"Topic\":\"T\"}", false));
            Assert.Equal(0, first);
            Assert.Equal(1, second);
        }

        [Fact]
        public void Message_without_topic_is_refused()
        {
            var hub = new MessageHubService();
            Assert.ThrowsAny<Exception>(() => hub.Publish("{\"Color\":\"red\"}", false));
        }
    }
}
