using ZaldeVio.Lib.NP6HttpBridge;
using Xunit;

namespace ZaldeVio.Clients.Tests
{
    public class NP6HttpBridgeTests
    {
        [Fact]
        public void SendRequest_posts_the_payload_to_the_prefix_and_returns_the_reply()
        {
            using (var server = new Loopback((ctx, body) => "done:" + body))
            {
                var communicator = new Np6WorkflowHttpCommunicator(server.Port.ToString(), "np6bridge");

                Assert.Equal("done:{\"Method\":\"Run\"}", communicator.SendRequest("{\"Method\":\"Run\"}"));
                Assert.Equal(new[] { "POST /np6bridge/ {\"Method\":\"Run\"}" }, server.Seen);
            }
        }
    }
}
