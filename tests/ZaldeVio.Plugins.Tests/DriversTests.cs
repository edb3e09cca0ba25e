using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Xunit;
using ZaldeVio.Framework.Microkernel.PubSub;

namespace ZaldeVio.Plugins.Tests
{
    /// <summary>
    /// 095's message-hub drivers, found by the kernel's DriverFinder from the topology's peripherals under drivers/ and
    /// created by its DriverResolver for the plugins that import them (158 Printer, 138 BumpBar) and the device agent
    /// stand-in of the node answering on the &lt;Type&gt;Device topics.
    /// </summary>
    public class DriversTests
    {
        private const string Device = "Device1";

        /// <summary>The plugins run as service Device1 of Node1; the instance has one peripheral of each type, driven by 095.</summary>
        private static PluginKernel Kernel(string plugin)
        {
            var k = new PluginKernel(plugin);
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

        private static DeviceAgent.DeviceAgent Agent(PluginKernel k)
        {
            var hub = k.Microkernel.CompositionContainer.GetExportedValue<IMessageHubService>();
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
    }
}
