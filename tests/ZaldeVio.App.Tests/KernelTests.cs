using System;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Microsoft.CSharp;
using Newtonsoft.Json.Linq;
using Xunit;
using ZaldeVio.Sdk.Communicator;
using ZaldeVio.Sdk.Communicator.MessageHub;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZaldeVio.App.Tests
{
    /// <summary>
    /// One kernel for the tests that leave it running: README's start, plus an unsigned plugin in
    /// plugins/Sample/ that the topology runs on the node, and a -C configuration argument.
    /// </summary>
    public sealed class RunningKernel : IDisposable
    {
        internal readonly Kernel Kernel = new Kernel("-CSampleSection,Greeting=Hello");

        public RunningKernel()
        {
            try
            {
                Start();
            }
            catch
            {
                Kernel.Dispose();
                throw;
            }
        }

        private void Start()
        {
            var pluginFolder = Path.Combine(Kernel.Folder, "plugins", "Sample");
            Directory.CreateDirectory(pluginFolder);
            var parameters = new CompilerParameters(new[] { Path.Combine(Kernel.Folder, "ZaldeVio.Framework.dll") },
                                                    Path.Combine(pluginFolder, "ZaldeVio.Plugin.Sample.dll"));
            var result = new CSharpCodeProvider().CompileAssemblyFromSource(parameters,
                "namespace ZaldeVio.Plugin.Sample { public class SamplePlugin : ZaldeVio.Framework.PluginBase { } }");
            Assert.False(result.Errors.HasErrors, string.Join("\n", result.Errors.Cast<CompilerError>()));

            var topology = XmlTopology("<NodeType type='Main'><Service type='Sample' /></NodeType>",
                                       "<ServiceType type='Sample'><PluginSet ids='Sample' /></ServiceType>");
            File.WriteAllText(Path.Combine(Kernel.Folder, "PosData", "topology.xml"), topology);
            // stt.xml in the data folder turns the debug log on.
            File.WriteAllText(Path.Combine(Kernel.Folder, "PosData", "stt.xml"), "<StdLogTrace><FileSize>10</FileSize></StdLogTrace>");
            Kernel.Start().WaitUntilUp();
        }

        private static string XmlTopology(string nodeType, string serviceType)
        {
            return "<Topology><Areas><Area name='Store'><Node name='Node1' type='Main' /></Area></Areas>" +
                   "<NodeTypes>" + nodeType + "</NodeTypes><ServiceTypes>" + serviceType + "</ServiceTypes>" +
                   "<Instances><Instance name='dev1' nodes='Node1' /></Instances></Topology>";
        }

        public void Dispose()
        {
            Kernel.Dispose();
        }
    }

    public class KernelTests : IClassFixture<RunningKernel>
    {
        private readonly Kernel _kernel;

        public KernelTests(RunningKernel running)
        {
            _kernel = running.Kernel;
        }

        [Fact]
        public void Kernel_logs_its_extensions_and_refuses_the_unsigned_plugin()
        {
            var log = _kernel.Log;
            Assert.Contains("Starting extension: PersistenceComponent", log);
            Assert.Contains("Starting extension: HttpMessageHub", log);
            Assert.Contains("Found 1 plugins available", log);
            Assert.Contains("Plugin Sample does not have a valid signature", log);
        }

        [Fact]
        public void A_configuration_argument_lands_in_the_stored_configuration()
        {
            var stored = new WebClient { Proxy = null }.DownloadString("http://127.0.0.1:" + _kernel.DatabasePort +
                                                                      "/databases/Instance.Microkernel/docs?id=ConfigurationSections/SampleSection");
            var greeting = JObject.Parse(stored).SelectTokens("$..Parameters[?(@.Name == 'Greeting')].ValueString").Single();
            Assert.Equal("Hello", (string)greeting);
        }

        [Fact]
        public void Ping_and_GetProductInformation_answer()
        {
            var ping = _kernel.Send("POST", "microkernel/Ping", null);
            Assert.Equal(HttpStatusCode.OK, ping.Key);
            Assert.Contains("true", ping.Value);

            var product = _kernel.Send("GET", "microkernel/GetProductInformation", null);
            Assert.Equal(HttpStatusCode.OK, product.Key);
            Assert.Contains("MicrokernelVersion", product.Value);
        }

        [Fact]
        public void A_published_message_reaches_a_long_poll_and_an_sse_subscriber()
        {
            var longPoll = JObject.Parse(_kernel.Send("POST", "messagehub/lp/subscribe", "{\"Topic\":\"Greetings\"}").Value);
            var sse = JObject.Parse(_kernel.Send("POST", "messagehub/sse/subscribe", "{\"Topic\":\"Greetings\"}").Value);

            var sseText = new StringBuilder();
            var sseRequest = (HttpWebRequest)WebRequest.Create(_kernel.BaseUrl + "messagehub/sse/listen/" + sse["SessionId"]);
            sseRequest.Proxy = null;
            var sseReader = new Thread(() =>
            {
                try
                {
                    using (var response = sseRequest.GetResponse())
                    using (var reader = new StreamReader(response.GetResponseStream()))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                            lock (sseText) sseText.AppendLine(line);
                    }
                }
                catch (WebException) { }
            }) { IsBackground = true };
            sseReader.Start();
            Thread.Sleep(1000);

            Assert.Equal(HttpStatusCode.OK, _kernel.Send("POST", "messagehub/publish", "{\"Topic\":\"Greetings\",\"Text\":\"hello there\"}").Key);

            var polled = _kernel.Send("GET", "messagehub/lp/listen/" + longPoll["SessionId"] + "?timeout=10000", null);
            Assert.Contains("hello there", polled.Value);
            var until = DateTime.UtcNow.AddSeconds(10);
            while (DateTime.UtcNow < until && !sseText.ToString().Contains("hello there")) Thread.Sleep(200);
            sseRequest.Abort();
            Assert.Contains("hello there", sseText.ToString());
        }

        [Fact]
        public void The_sdk_message_hub_client_receives_a_published_message()
        {
            var received = new BlockingCollection<string>();
            using (var client = new MessageHubHttpClient(new MessageHubHttpClientOptions(portNumber: _kernel.Port)))
            {
                client.Subscribe(new SubscriptionData { Topic = "Orders" }, received.Add);
                _kernel.Send("POST", "messagehub/publish", "{\"Topic\":\"Orders\",\"Id\":42}");

                string message;
                Assert.True(received.TryTake(out message, 15000));
                Assert.Equal(42, (int)JObject.Parse(message)["Id"]);
            }
        }

        [Fact]
        public void The_sdk_service_communicator_is_told_when_a_service_is_not_running()
        {
            var communicator = new ServiceCommunicator("NoSuchService", new ServiceCommunicatorOptions("http", "127.0.0.1", _kernel.Port, "zaldevio", null, null));

            var error = Assert.Throws<Exception>(() => communicator.Call("Anything"));
            Assert.Contains("NoSuchService", error.Message);
        }

        [Fact]
        public void Cli_healthcheck_answers_and_fails_on_a_wrong_url()
        {
            Assert.Equal(0, Kernel.Cli("healthcheck", _kernel.BaseUrl));
            Assert.Equal(2, Kernel.Cli("healthcheck", "http://127.0.0.1:" + _kernel.Port + "/wrong/"));
        }
    }

    public class KernelRestartTests
    {
        [Fact]
        public void Cli_restart_brings_the_kernel_back_and_stop_ends_it()
        {
            using (var kernel = new Kernel())
            {
                kernel.Start().WaitUntilUp();
                Assert.Equal(0, Kernel.Cli("restart", kernel.BaseUrl));
                Assert.True(kernel.WaitUntilDown());
                kernel.WaitUntilUp(sameProcess: false);
                Assert.True(kernel.HasExited, "the restart runs the kernel in a new process");

                Assert.Equal(0, Kernel.Cli("stop", kernel.BaseUrl));
                Assert.True(kernel.WaitUntilDown());
            }
        }
    }
}
