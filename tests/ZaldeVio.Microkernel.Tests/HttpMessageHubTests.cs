using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Microkernel;
using ZaldeVio.Framework.Microkernel.Network;
using ZaldeVio.Framework.Microkernel.PubSub;
using Xunit;

namespace ZaldeVio.Microkernel.Tests
{
    public class HttpMessageHubTests
    {
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string Post(string url, string json)
        {
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                return client.UploadString(url, json);
            }
        }

        [Fact]
        public void Long_polling_client_gets_the_published_messages_that_match_its_filter()
        {
            var container = Kernel.Compose(typeof(HttpMessageHub), typeof(MessageHubService), typeof(NetworkSettings), typeof(SystemProperties), typeof(Scheduler), typeof(HttpLongPollingApi));
            var port = FreePort();
            container.GetExportedValue<ISystemProperties>().AddFromArguments(new[] { "-DHttpPort=" + port, "-DHttpPrefix=zaldevio" });
            var hub = container.GetExportedValue<IMicrokernelExtension>();
            hub.OnMicrokernelStarting();
            try
            {
                var baseUrl = "http://127.0.0.1:" + port + "/zaldevio/messagehub/";
                var session = (string)JObject.Parse(Post(baseUrl + "lp/subscribe", "{\"Topic\":\"Orders\",\"Filters\":{\"Color\":\"red\"}}"))["SessionId"];

                Post(baseUrl + "publish", "{\"Topic\":\"Orders\",\"Color\":\"blue\"}");
                Post(baseUrl + "publish", "{\"Topic\":\"Orders\",\"Color\":\"red\",\"Id\":1}");

                string events;
                using (var client = new WebClient())
                {
                    events = client.DownloadString(baseUrl + "lp/listen/" + session + "?timeout=3000");
                }

                var data = JArray.Parse(events).Select(e => JObject.Parse((string)e["EventData"])).ToArray();
                Assert.Single(data);
                Assert.Equal(1, (int)data[0]["Id"]);
            }
            finally
            {
                hub.OnMicrokernelStopping();
            }
        }
    }
}
