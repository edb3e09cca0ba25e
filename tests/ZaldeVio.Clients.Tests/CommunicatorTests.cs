using System.Threading;
using Newtonsoft.Json.Linq;
using ZaldeVio.Sdk.Communicator;
using ZaldeVio.Sdk.Communicator.MessageHub;
using Xunit;

namespace ZaldeVio.Clients.Tests
{
    public class CommunicatorTests
    {
        private const string Metadata = "{\"Operations\":[{\"Name\":\"Echo\",\"HttpVerb\":\"POST\",\"WrappedRequest\":true}," +
                                        "{\"Name\":\"Find\",\"HttpVerb\":\"GET\"},{\"Name\":\"Fail\",\"HttpVerb\":\"POST\"},{\"Name\":\"Lost\",\"HttpVerb\":\"POST\"}]}";

        private static string Service(System.Net.HttpListenerContext ctx, string body)
        {
            // The client writes "svc//Operation"; the kernel's proxy drops the empty segment.
            switch (ctx.Request.Url.AbsolutePath.Replace("//", "/"))
            {
                case "/zaldevio/services/svc/GetZaldeVioServiceMetadata": return Metadata;
                case "/zaldevio/services/svc/Echo": return body;
                case "/zaldevio/services/svc/Find": return "\"" + ctx.Request.Url.Query + "\"";
                case "/zaldevio/services/svc/Lost":
                    ctx.Response.StatusCode = 500;
                    ctx.Response.AddHeader("X-ExceptionName", "InvalidOperationException");
                    return "";
                default:
                    ctx.Response.StatusCode = 500;
                    ctx.Response.AddHeader("X-ExceptionName", "InvalidOperationException");
                    return "{\"ExceptionType\":\"System.InvalidOperationException\",\"ExceptionMessage\":\"no stock\"}";
            }
        }

        [Fact]
        public void Call_sends_posts_as_json_body_and_gets_as_query()
        {
            using (var server = new Loopback(Service))
            {
                var communicator = new ServiceCommunicator("svc", new ServiceCommunicatorOptions("http", "127.0.0.1", server.Port, "zaldevio", null, null));

                JToken echoed = communicator.Call("Echo", new { id = 5, name = "fries" });
                JToken found = communicator.Call("Find", new { id = 5, q = "a b" });

                Assert.Equal("fries", (string)echoed["name"]);
                Assert.Equal("?id=5&q=a%20b", (string)found);
            }
        }

        [Fact]
        public void A_null_property_is_left_out_of_a_get_query()
        {
            using (var server = new Loopback(Service))
            {
                var communicator = new ServiceCommunicator("svc", new ServiceCommunicatorOptions("http", "127.0.0.1", server.Port, "zaldevio", null, null));

                JToken found = communicator.Call("Find", new { id = 5, q = (string)null });

                Assert.Equal("?id=5", (string)found);
            }
        }

        [Fact]
        public void A_failed_metadata_request_reaches_the_caller_as_its_web_error()
        {
            using (var server = new Loopback(Service))
            {
                // The metadata request of an unknown service gets a 500.
                var communicator = new ServiceCommunicator("down", new ServiceCommunicatorOptions("http", "127.0.0.1", server.Port, "zaldevio", null, null));

                var ex = Assert.Throws<System.Net.WebException>(() => communicator.Call("Find"));
                Assert.Equal(System.Net.WebExceptionStatus.ProtocolError, ex.Status);
            }
        }

        [Fact]
        public void A_service_exception_reaches_the_caller_as_ServiceException()
        {
            using (var server = new Loopback(Service))
            {
                var communicator = new ServiceCommunicator("svc", new ServiceCommunicatorOptions("http", "127.0.0.1", server.Port, "zaldevio", null, null));

                var ex = Assert.Throws<ServiceException>(() => communicator.Call("Fail", new { id = 5 }));
                Assert.Equal("no stock", ex.OriginalExceptionMessage);
                Assert.Equal("System.InvalidOperationException", ex.OriginalExceptionType);
                // A failure whose error body is empty still reaches the caller as ServiceException.
                Assert.Null(Assert.Throws<ServiceException>(() => communicator.Call("Lost", new { id = 5 })).OriginalExceptionType);
            }
        }

        [Fact]
        public void MessageHub_client_subscribes_delivers_events_resumes_after_the_last_id_and_unsubscribes()
        {
            var release = new ManualResetEventSlim();
            string resumedFrom = null;
            using (var server = new Loopback((ctx, body) =>
            {
                var path = ctx.Request.Url.AbsolutePath;
                if (path.EndsWith("/subscribe")) return "{\"SessionId\":\"s1\"}";
                if (path.EndsWith("/listen/s1") && ctx.Request.Headers["Last-Event-ID"] == null)
                    return "[{\"EventId\":7,\"EventName\":\"sale\",\"EventData\":\"hello\"}]";
                if (path.EndsWith("/listen/s1"))
                {
                    resumedFrom = ctx.Request.Headers["Last-Event-ID"];
                    release.Wait(5000);
                    return "[]";
                }
                return "";
            }))
            using (var received = new ManualResetEventSlim())
            {
                string data = null;
                var client = new MessageHubHttpClient(new MessageHubHttpClientOptions("http", "127.0.0.1", server.Port, "/zaldevio"));

                client.Subscribe(new SubscriptionData { Topic = "sales" }, d => { data = d; received.Set(); });
                Assert.True(received.Wait(5000));
                SpinWait.SpinUntil(() => resumedFrom != null, 5000);
                client.Unsubscribe();
                release.Set();

                Assert.Equal("hello", data);
                Assert.Equal("7", resumedFrom);
                Assert.Contains("POST /zaldevio/messagehub/lp/subscribe {\"Topic\":\"sales\",\"Filters\":null}", server.Seen);
                Assert.Contains("POST /zaldevio/messagehub/lp/unsubscribe/s1 ", server.Seen);
            }
        }

        // As 100's NpGuiSharp does: a failed poll makes the ErrorOccurred handler unsubscribe and subscribe again on the
        // listener's thread; the old thread must then leave the new session alone.
        [Fact]
        public void MessageHub_client_keeps_a_session_subscribed_again_after_a_failed_poll()
        {
            var subscribes = 0;
            var release = new ManualResetEventSlim();
            using (var server = new Loopback((ctx, body) =>
            {
                var path = ctx.Request.Url.AbsolutePath;
                if (path.EndsWith("/subscribe")) return "{\"SessionId\":\"s" + Interlocked.Increment(ref subscribes) + "\"}";
                if (path.EndsWith("/listen/s1")) ctx.Response.StatusCode = 500;
                if (path.EndsWith("/listen/s2")) release.Wait(5000);
                return "[]";
            }))
            {
                var client = new MessageHubHttpClient(new MessageHubHttpClientOptions("http", "127.0.0.1", server.Port, "/zaldevio"));
                var disconnected = false;
                client.Disconnected += (s, e) => disconnected = true;
                client.ErrorOccurred += (s, e) =>
                {
                    if (e.Action != "Listen" || subscribes > 1) return;
                    client.Unsubscribe();
                    client.Subscribe(new SubscriptionData { Topic = "sales" }, d => { });
                };

                client.Subscribe(new SubscriptionData { Topic = "sales" }, d => { });
                Assert.False(SpinWait.SpinUntil(() => disconnected, 2000));
                lock (server.Seen) Assert.DoesNotContain("POST /zaldevio/messagehub/lp/unsubscribe/s2 ", server.Seen);
                client.Unsubscribe();
                release.Set();
            }
        }
    }
}
