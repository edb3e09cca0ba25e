using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using Xunit;
using ZaldeVio.Contracts.LineDisplay.Models;
using ZaldeVio.Contracts.Scanner.Messages;
using ZaldeVio.Drivers;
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
    /// is a native log call. The plugins run on service Device1 of Node1 with 095's driver for its peripherals, as in
    /// DriversTests.
    /// </summary>
    public class NativeHostDriversTests
    {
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

        [Fact]
        public void The_printer_class_prints_through_the_printer_service_to_the_device_and_reads_its_status()
        {
            using (var k = DriversTests.Kernel("Printer"))
            {
                var agent = DriversTests.Agent(k).Start();
                var printer = Connect(new DriverPrinter(), k);

                var printed = printer.PrintText("Hello");

                Assert.True(printed != null && printed.Connected, k.Log);
                Assert.StartsWith("Hello", Encoding.UTF8.GetString(agent.Printed.Single()));
                Assert.True(printer.GetStatus().Connected, k.Log);
            }
        }

        /// <summary>
        /// The CashDrawer, LineDisplay, CardReader and Scanner services; a scan reaches the hub subscription that the
        /// scanner class makes (its topic, node and subtopic) through the SDK's HTTP hub client.
        /// </summary>
        [Fact]
        public void The_drawer_opens_a_line_shows_a_card_is_read_and_a_scan_is_captured_through_the_device_services()
        {
            using (var k = DriversTests.Kernel("CashDrawer", "LineDisplay", "CardReader", "Scanner"))
            {
                var agent = DriversTests.Agent(k).Start();
                agent.CardTrack2 = "4111111111111111=2912";

                Assert.True(Connect(new DriverCashDrawer(), k).Open().Opened, k.Log);
                Assert.True(agent.DrawerOpened);
                Assert.True(Connect(new DriverLineDisplay(), k).DisplayText(new[] { "Total 4.50" }, MarqueeType.None).OperationSuccess, k.Log);
                Assert.Equal("\\Total 4.50", agent.Displayed.Single());
                var card = Connect(new DriverCardReader(), k).ReadCardData();
                Assert.Equal("4111111111111111=2912", Encoding.ASCII.GetString(Convert.FromBase64String(card.Track2Base64)));

                var scanner = Connect(new DriverScanner(0), k);
                var helper = scanner.CommunicationHelper;
                var scans = new BlockingCollection<string>();
                using (var client = new MessageHubHttpClient(new MessageHubHttpClientOptions(portNumber: k.Port)))
                {
                    client.Subscribe(new SubscriptionData { Topic = helper.Topic, Filters = new { helper.NodeName, helper.SubTopic } }, scans.Add);
                    Assert.True(scanner.StartCapture().OperationSuccess, k.Log);
                    agent.Scan("7891234567895");
                    Assert.True(scans.TryTake(out var scan, 20000), k.Log);
                    Assert.Equal("7891234567895", helper.ToObject<ScannerStatusChangedMessage>(scan).Status.DeviceData);
                }
            }
        }
    }
}
