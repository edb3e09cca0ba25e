using System.Collections.Concurrent;
using Xunit;
using ZaldeVio.Contracts.USUtilities;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Plugins.Tests
{
    public class USUtilitiesTests
    {
        /// <summary>The shape of the plugin's WSMessageData, as a subscriber of its topic reads it.</summary>
        public class Published : MessageBase
        {
            public string Message { get; set; }
        }

        [Fact]
        public void UtilityMessenger_publishes_topic_and_message_and_ignores_other_requests()
        {
            using (var kernel = PluginKernel.Start("USUtilities"))
            {
                var received = new BlockingCollection<Published>();
                kernel.Hub.Subscribe<Published>("alerts", received.Add);
                var utility = kernel.Channel<IUtility>();

                var reply = utility.UtilityMessenger(new UtilityData { Topic = "PUBLISH", Message = "alerts|disk full" });
                Assert.Equal("Success", reply.Message);
                Assert.True(received.TryTake(out var message, 10000));
                Assert.Equal("disk full", message.Message);

                // Not two parts: only logged. Another topic: ignored. No message: the caller is told it failed.
                Assert.Equal("Success", utility.UtilityMessenger(new UtilityData { Topic = "publish", Message = "alerts|a|b" }).Message);
                Assert.Equal("Success", utility.UtilityMessenger(new UtilityData { Topic = "other", Message = "alerts|x" }).Message);
                Assert.Equal("Failed", utility.UtilityMessenger(new UtilityData { Topic = "publish" }).Message);
                Assert.False(received.TryTake(out message, 1000));
            }
        }
    }
}
