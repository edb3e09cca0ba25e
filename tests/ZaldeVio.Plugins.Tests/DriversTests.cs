using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Xunit;
using ZaldeVio.Contracts.BumpBar.Messages;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Microkernel.PubSub;

namespace ZaldeVio.Plugins.Tests
{
    /// <summary>
    /// 095's message-hub drivers, found by the kernel's DriverFinder from the topology's peripherals under drivers/ and
    /// created by its DriverResolver for the plugins that import them (158 Printer, 138 BumpBar, and the CashDrawer,
    /// LineDisplay, CardReader and Scanner plugins, see NativeHostDriversTests) and the device agent stand-in of the node
    /// answering on the &lt;Type&gt;Device topics.
    /// </summary>
    public class DriversTests
    {
        private const string Device = "Device1";

        /// <summary>The plugins run as service Device1 of Node1; the instance has one peripheral of each type, driven by 095.</summary>
        internal static PluginKernel Kernel(params string[] plugins)
        {
            var k = new PluginKernel(plugins);
            var peripherals = string.Concat(new[] { "Printer", "BumpBar", "CashDrawer", "LineDisplay", "CardReader", "Scanner" }
                .Select(type => "<Peripheral type=\"" + type + "\" logicalName=\"" + Device + "\" driver=\"ZaldeVio.Driver.HttpDrivers.dll\" />"));
            var topology = Path.Combine(k.DataFolder, "topology.xml");
            File.WriteAllText(topology, File.ReadAllText(topology).Replace("<Service type=\"Tested\" />", "<Service type=\"Tested\" logicalName=\"" + Device + "\" />")
                .Replace("nodes=\"Node1\" />", "nodes=\"Node1\">" + peripherals + "</Instance>"));
            // drivers/ of 018's start, beside the kernel assemblies (the working folder).
            var drivers = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "drivers", "HttpDrivers");
            Directory.CreateDirectory(drivers);
            foreach (var file in Directory.GetFiles(Path.Combine(PluginKernel.Checkout, "018_ZaldeVioApp", "bin", "Debug", "drivers", "HttpDrivers")))
                File.Copy(file, Path.Combine(drivers, Path.GetFileName(file)), true);
            return k.Start();
        }

        /// <summary>The agent on the kernel's hub: in this process, or over its HTTP hub for a kernel in a process of its own.</summary>
        internal static DeviceAgent.DeviceAgent Agent(PluginKernel k)
        {
            var hub = k.Microkernel?.CompositionContainer.GetExportedValue<IMessageHubService>() ?? new HttpMessageHubService(k.Port);
            return new DeviceAgent.DeviceAgent(new PluginRequestResponseMessageHub(hub, Guid.NewGuid()), new PluginMessageHub(hub, Guid.NewGuid()), "Node1", Device);
        }

        [Fact]
        public void A_text_printed_through_the_printer_api_reaches_the_device_and_its_status_comes_back()
        {
            using (var k = Kernel("Printer"))
            {
                var agent = Agent(k).Start();
                var printed = k.Send("POST", "Printer/Node1/" + Device + "/api/PrintText", "{\"TextData\":\"Hello\"}");
                Assert.True(printed.Key == HttpStatusCode.OK, printed.Value + k.Log);
                Assert.StartsWith("Hello", Encoding.UTF8.GetString(agent.Printed.Single()));
                // The status is asked of the device (without its agent: 500, NoSubscribersException).
                Assert.Equal(HttpStatusCode.OK, k.Send("GET", "Printer/Node1/" + Device + "/api/Status").Key);
            }
        }

        [Fact]
        public void Lines_sent_to_the_line_display_reach_the_device_byte_for_byte()
        {
            using (var k = Kernel("LineDisplay"))
            {
                var agent = Agent(k).Start();
                var shown = k.Send("POST", "services/LineDisplay/DisplayBinary", "{\"binaryLines\":[[67,97,102,233]],\"marqueeType\":0}");
                Assert.True(shown.Key == HttpStatusCode.OK, shown.Value + k.Log);
                Assert.Equal("\\Caf\u00E9", agent.Displayed.Single());
            }
        }

        [Fact]
        public void A_key_pressed_on_the_bump_bar_is_published_by_the_bump_bar_plugin()
        {
            using (var k = Kernel("BumpBar"))
            {
                var published = new BlockingCollection<BumpBarStatusChangedMessage>();
                k.Hub.Subscribe<BumpBarStatusChangedMessage>(BumpBarMessageBase.BumpBarTopic, published.Add);
                Agent(k).PressKey(3);
                Assert.True(published.TryTake(out var message, 20000), k.Log);
                Assert.Equal(new object[] { "Node1", Device, 3 }, new object[] { message.NodeName, message.LogicalName, message.Status.LastKeyPressed });
            }
        }

        [Fact]
        public void A_print_that_the_device_never_acknowledges_fails_after_the_acknowledgment_timeout()
        {
            using (var k = Kernel("Printer"))
            {
                Agent(k).Hang("PrinterDevice");
                var watch = Stopwatch.StartNew();
                var printed = k.Send("POST", "Printer/Node1/" + Device + "/api/PrintText", "{\"TextData\":\"Hello\"}");
                Assert.Equal(HttpStatusCode.InternalServerError, printed.Key);
                Assert.InRange(watch.Elapsed.TotalSeconds, 3, 20);
                Assert.Contains(typeof(AcknowledgmentTimeoutException).FullName, printed.Value);
            }
        }
    }
}
