using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using Xunit;
using ZaldeVio.Contracts.BumpBar.Messages;
using ZaldeVio.Contracts.LineDisplay.Models;
using ZaldeVio.Contracts.Scanner.Messages;
using ZaldeVio.Drivers;
using ZaldeVio.Drivers.BumpBar;
using ZaldeVio.Drivers.CardReader;
using ZaldeVio.Drivers.CashDrawer;
using ZaldeVio.Drivers.LineDisplay;
using ZaldeVio.Drivers.Printer;
using ZaldeVio.Drivers.Scanner;
using ZaldeVio.Sdk.Communicator;
using ZaldeVio.Sdk.Communicator.MessageHub;

namespace ZaldeVio.Plugins.Tests
{
    /// <summary>
    /// 099's device classes, as the NP6 driver host (npDrvSharp.dll) uses them, send their commands to the device
    /// services of the running kernel through 175's ServiceCommunicator. Their native side (logging and the status
    /// callbacks into garmeRa.dll) has no library here, so the communicator is set before Initialize, whose first step
    /// is a native log call. The kernel runs in a process of its own from a copy of 018's output, where each device
    /// plugin has its contract copies under plugins/&lt;Name&gt;/ and 095 its own under drivers/HttpDrivers/; the six
    /// plugins run on service Device1 of Node1 with 095's driver for its peripherals, and the device agent answers on
    /// its HTTP hub.
    /// </summary>
    public class NativeHostDriversTests
    {
        private static readonly string[] Devices = { "Printer", "BumpBar", "CashDrawer", "LineDisplay", "CardReader", "Scanner" };

        private static PluginKernel Kernel() => PluginKernel.StartSample(240,
            "<Topology><Areas><Area name=\"Store\"><Node name=\"Node1\" type=\"Main\" /></Area></Areas>" +
            "<NodeTypes><NodeType type=\"Main\"><Service type=\"Devices\" logicalName=\"Device1\" /></NodeType></NodeTypes>" +
            "<ServiceTypes><ServiceType type=\"Devices\"><PluginSet ids=\"" + string.Join(",", Devices) + "\" /></ServiceType></ServiceTypes>" +
            "<Instances><Instance name=\"dev1\" nodes=\"Node1\">" + string.Concat(Devices.Select(type =>
                "<Peripheral type=\"" + type + "\" logicalName=\"Device1\" driver=\"ZaldeVio.Driver.HttpDrivers.dll\" />")) + "</Instance></Instances></Topology>");

        private static T Connect<T>(T device, PluginKernel k) where T : DriverDllBase
        {
            var helper = device.CommunicationHelper;
            helper.PortNumber = k.Port;
            helper.NodeName = "Node1";
            helper.LogicalName = "Device1";
            helper.ServiceCommunicator = new ServiceCommunicator(helper.ServiceName,
                new ServiceCommunicatorOptions("http", helper.HostAddress, helper.PortNumber, "zaldevio", helper.NodeName, helper.LogicalName));
            return device;
        }

        /// <summary>What a device publishes reaches the hub subscription that its class makes (its topic, node and subtopic).</summary>
        private static string Published(DriverDllBase device, PluginKernel k, Action publish)
        {
            var helper = device.CommunicationHelper;
            var published = new BlockingCollection<string>();
            using (var client = new MessageHubHttpClient(new MessageHubHttpClientOptions(portNumber: k.Port)))
            {
                client.Subscribe(new SubscriptionData { Topic = helper.Topic, Filters = new { helper.NodeName, helper.SubTopic } }, published.Add);
                publish();
                Assert.True(published.TryTake(out var message, 20000), k.Log);
                return message;
            }
        }

        /// <summary>
        /// The printer prints and reads its status, the drawer opens, a line shows, a card is read, a scan is captured
        /// and a bump-bar key is pressed, each through its plugin and 095's driver to the device.
        /// </summary>
        [Fact]
        public void Each_device_class_reaches_the_device_through_its_plugin_and_the_HTTP_driver()
        {
            using (var k = Kernel())
            {
                Assert.Empty(k.NotStarted);
                var agent = DriversTests.Agent(k).Start();
                agent.CardTrack2 = "4111111111111111=2912";

                var printer = Connect(new DriverPrinter(), k);
                var printed = printer.PrintText("Hello");
                Assert.True(printed != null && printed.Connected, k.Log);
                Assert.StartsWith("Hello", Encoding.UTF8.GetString(agent.Printed.Single()));
                Assert.True(printer.GetStatus().Connected, k.Log);
                Assert.True(Connect(new DriverCashDrawer(), k).Open().Opened, k.Log);
                Assert.True(agent.DrawerOpened);
                Assert.True(Connect(new DriverLineDisplay(), k).DisplayText(new[] { "Total 4.50" }, MarqueeType.None).OperationSuccess, k.Log);
                Assert.Equal("\\Total 4.50", agent.Displayed.Single());
                var card = Connect(new DriverCardReader(), k).ReadCardData();
                Assert.Equal("4111111111111111=2912", Encoding.ASCII.GetString(Convert.FromBase64String(card.Track2Base64)));

                var scanner = Connect(new DriverScanner(0), k);
                var scan = Published(scanner, k, () =>
                {
                    Assert.True(scanner.StartCapture().OperationSuccess, k.Log);
                    agent.Scan("7891234567895");
                });
                Assert.Equal("7891234567895", scanner.CommunicationHelper.ToObject<ScannerStatusChangedMessage>(scan).Status.DeviceData);
                var bumpBar = Connect(new DriverBumpBar(0), k);
                var key = Published(bumpBar, k, () => agent.PressKey(3));
                Assert.Equal(3, bumpBar.CommunicationHelper.ToObject<BumpBarStatusChangedMessage>(key).Status.LastKeyPressed);
            }
        }
    }
}
