using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;
using Newtonsoft.Json.Linq;

namespace ZaldeVio.Plugins.Tests
{
    public class ALRIDEXTests
    {
        const string Refresh = "<ALRIDEX><Command id=\"REFRESH\"/><Orders><UnservedOrders><Order key=\"POS0001:10\" major=\"7\"/></UnservedOrders></Orders></ALRIDEX>";

        /// <summary>The kernel with the plugin listening on a free port, and the production service's connection to it.</summary>
        static void Run(Action<PluginKernel, NetworkStream> test, params string[] settings)
        {
            var port = PluginKernel.FreePort();
            var k = new PluginKernel("ALRIDEX").Configure("AlridexPluginConfig", "Port", port.ToString());
            for (var i = 0; i < settings.Length; i += 3) k.Configure(settings[i], settings[i + 1], settings[i + 2]);
            using (var kernel = k.Start())
            using (var client = new TcpClient("127.0.0.1", port) { ReceiveTimeout = 10000 })
            {
                Thread.Sleep(500); // the listener takes the connection on its accept callback
                test(kernel, client.GetStream());
            }
        }

        static void Write(NetworkStream stream, string token, string payload)
        {
            var bytes = Encoding.UTF8.GetBytes(token + (23 + payload.Length).ToString("X8") + payload + "2XXXXXXX");
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>One frame: token, eight hex digits of the whole length, payload, footer (returned without the footer).</summary>
        static string Read(NetworkStream stream)
        {
            var header = Encoding.UTF8.GetString(ReadBytes(stream, 15));
            var body = Encoding.UTF8.GetString(ReadBytes(stream, Convert.ToInt32(header.Substring(7), 16) - 15));
            return header.Substring(0, 7) + body.Substring(0, body.Length - 8);
        }

        static byte[] ReadBytes(NetworkStream stream, int count)
        {
            var buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
                if ((n = stream.Read(buffer, read, count - read)) == 0) throw new InvalidOperationException("connection closed");
            return buffer;
        }

        [Fact]
        public void A_display_message_is_published_and_answered_empty_when_nobody_responds()
        {
            Run((kernel, stream) =>
            {
                var changed = new BlockingCollection<string>(); // the JSON the hub carries (ResponseId has a private setter)
                kernel.Hub.Subscribe<string>("ALRIDEXModelChanged", changed.Add);
                Write(stream, "3173bfb", Refresh);
                Assert.True(changed.TryTake(out var json, 10000), kernel.Log);
                var message = JObject.Parse(json);
                Assert.Equal("refresh", (string)message["Action"]);
                Assert.Equal("Node1", (string)message["AlridexName"]);
                Assert.Equal("18E3410", Read(stream));
            });
        }

        [Fact]
        public void A_reconnected_service_is_served_with_a_header_in_two_reads_and_a_non_ascii_command_counted_in_bytes()
        {
            var port = PluginKernel.FreePort();
            using (var kernel = new PluginKernel("ALRIDEX").Configure("AlridexPluginConfig", "Port", port.ToString()).Start())
            using (new TcpClient("127.0.0.1", port))
            {
                Thread.Sleep(500);
                using (var client = new TcpClient("127.0.0.1", port) { ReceiveTimeout = 10000 }) // the service connects again
                {
                    Thread.Sleep(500);
                    var stream = client.GetStream();
                    var keepAlive = Encoding.UTF8.GetBytes("0000001" + 23.ToString("X8") + "2XXXXXXX");
                    stream.Write(keepAlive, 0, 10);
                    Thread.Sleep(300);
                    stream.Write(keepAlive, 10, keepAlive.Length - 10);
                    Assert.Equal("18E3410ACK", Read(stream));
                    Assert.Equal(HttpStatusCode.OK, kernel.Send("POST", "ALRIDEX/Node1/api/BumpBar", "{\"Command\":\"NÄCHSTE\"}").Key);
                    Assert.Equal("4B32ACANÄCHSTE", Read(stream));
                }
            }
        }

        [Fact]
        public void AlridexName_and_AlridexState_give_the_node_name()
        {
            Run((kernel, stream) =>
            {
                foreach (var controller in new[] { "AlridexName", "AlridexState" })
                {
                    var r = kernel.Send("GET", "ALRIDEX/Node1/api/" + controller);
                    Assert.Equal(HttpStatusCode.OK, r.Key);
                    Assert.Contains("\"AlridexName\":\"Node1\"", r.Value.Replace(" ", ""));
                }
            });
        }
    
        [Fact]
        public void Bump_bar_posts_reach_the_display_and_a_blank_command_is_refused()
        {
            Run((kernel, stream) =>
            {
                Assert.Equal(HttpStatusCode.OK, kernel.Send("POST", "ALRIDEX/Node1/api/BumpBar", "{\"Command\":\"NEXT\"}").Key);
                Assert.Equal("4B32ACANEXT", Read(stream));
                Assert.Equal(HttpStatusCode.OK, kernel.Send("POST", "ALRIDEX/Node1/api/SoftBumpBar", "{\"Command\":\"serve\",\"OrderKey\":\"POS0001:10\"}").Key);
                Assert.Equal("8D64ZEHserve|POS0001:10", Read(stream));
                Assert.Equal(HttpStatusCode.BadRequest, kernel.Send("POST", "ALRIDEX/Node1/api/BumpBar", "{\"Command\":\" \"}").Key);
            });
        }

        [Fact]
        public void Keyboard_and_chrome_extension_keys_without_a_configured_command_send_nothing()
        {
            Run((kernel, stream) =>
            {
                Assert.Equal(HttpStatusCode.OK, kernel.Send("POST", "ALRIDEX/Node1/api/Keyboard", "{\"KeyChar\":\"n\"}").Key);
                Assert.Equal(HttpStatusCode.OK, kernel.Send("POST", "ALRIDEX/Node1/api/ChromeExtensionBumpBar", "{\"Key\":13}").Key);
                Write(stream, "0000001", "");
                Assert.Equal("18E3410ACK", Read(stream));
            });
        }

        [Fact]
        public void A_response_after_the_empty_fallback_answer_is_dropped()
        {
            Run((kernel, stream) =>
            {
                var changed = new BlockingCollection<string>(); // the JSON the hub carries (ResponseId has a private setter)
                kernel.Hub.Subscribe<string>("ALRIDEXModelChanged", changed.Add);
                Write(stream, "3173bfb", Refresh);
                Assert.True(changed.TryTake(out var json, 10000), kernel.Log);
                Assert.Equal("18E3410", Read(stream)); // no response within 1500 ms
                var response = "{\"ResponseId\":" + (long)JObject.Parse(json)["ResponseId"] + ",\"SelectedOrder\":\"POS0001:10\"}";
                Assert.Equal(HttpStatusCode.OK, kernel.Send("POST", "ALRIDEX/Node1/api/AlridexResponse", response).Key);
                Write(stream, "0000001", "");
                Assert.Equal("18E3410ACK", Read(stream));
            });
        }

        [Fact]
        public void Performance_posts_are_sent_and_log_posts_are_logged()
        {
            Run((kernel, stream) =>
            {
                var performance = "{\"ProcessedCommands\":[\"REFRESH\"],\"ProcessedIds\":[4],\"Time\":12}";
                Assert.Equal(HttpStatusCode.OK, kernel.Send("POST", "ALRIDEX/Node1/api/AlridexPerformance", performance).Key);
                Assert.StartsWith("0000002<", Read(stream));
                Assert.Equal(HttpStatusCode.OK, kernel.Send("POST", "ALRIDEX/Node1/api/Log", "{\"ErrorLevel\":\"ERROR\",\"ErrorMessage\":\"screen froze\"}").Key);
                kernel.AssertLogged("ERROR screen froze");
            });
        }
    }
}
