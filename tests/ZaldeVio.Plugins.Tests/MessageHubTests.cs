using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ZaldeVio.Plugins.Tests
{
    public class MessageHubTests
    {
        // The kernel's long polling of a durable subscription (its messages kept in the kernel's database), as an outside
        // client polls it: each poll reports the id of the last event it got.
        [Fact]
        public void A_durable_long_polling_client_reporting_its_last_event_gets_the_next_message()
        {
            using (var kernel = PluginKernel.Start("OrdersDb"))
            {
                var hub = kernel.BaseUrl + "messagehub/";
                string Post(string path, string json)
                {
                    using (var client = new WebClient())
                    {
                        client.Headers[HttpRequestHeader.ContentType] = "application/json";
                        return client.UploadString(hub + path, json);
                    }
                }
                var session = (string)JObject.Parse(Post("lp/subscribedurable", "{\"SubscriberId\":\"station\",\"Topic\":\"Orders\"}"))["SessionId"];
                JToken[] Listen(string lastEventId)
                {
                    using (var client = new WebClient())
                    {
                        if (lastEventId != null) client.Headers["Last-Event-ID"] = lastEventId;
                        return JArray.Parse(client.DownloadString(hub + "lp/listen/" + session + "?timeout=3000")).ToArray();
                    }
                }

                Post("publish", "{\"Topic\":\"Orders\",\"Id\":1}");
                var first = Assert.Single(Listen(null));
                Post("publish", "{\"Topic\":\"Orders\",\"Id\":2}");
                var second = Assert.Single(Listen((string)first["EventId"]));
                Assert.Equal(2, (int)JObject.Parse((string)second["EventData"])["Id"]);
            }
        }
    }
}
