using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using ZaldeVio.Drivers.Printer;
using ZaldeVio.Framework.Microkernel.PubSub;
using ZaldeVio.Sdk.Communicator;

namespace ZaldeVio.Plugins.Tests
{
    /// <summary>
    /// 099's device classes, as the NP6 driver host (npDrvSharp.dll) uses them, send their commands to the device
    /// services of the running kernel through 175's ServiceCommunicator. Their native side (logging and the status
    /// callbacks into garmeRa.dll) has no library here, so the communicator is set before Initialize, whose first step
    /// is a native log call.
    /// </summary>
    public class NativeHostDriversTests
    {
        [Fact]
        public void The_printer_class_prints_through_the_printer_service_to_the_device_and_reads_its_status()
        {
            // Printer plugin 158 on service Device1 of Node1, with 095's driver for its peripheral, as in DriversTests.
            var k = new PluginKernel("Printer");
            var topology = Path.Combine(k.DataFolder, "topology.xml");
            File.WriteAllText(topology, File.ReadAllText(topology).Replace("<Service type=\"Tested\" />", "<Service type=\"Tested\" logicalName=\"Device1\" />")
                .Replace("nodes=\"Node1\" />", "nodes=\"Node1\"><Peripheral type=\"Printer\" logicalName=\"Device1\" driver=\"ZaldeVio.Driver.HttpDrivers.dll\" /></Instance>"));
            var drivers = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "drivers", "HttpDrivers");
            Directory.CreateDirectory(drivers);
            foreach (var file in Directory.GetFiles(Path.Combine(PluginKernel.Checkout, "018_ZaldeVioApp", "bin", "Debug", "drivers", "HttpDrivers")))
                File.Copy(file, Path.Combine(drivers, Path.GetFileName(file)), true);
            using (k.Start())
            {
                var hub = k.Microkernel.CompositionContainer.GetExportedValue<IMessageHubService>();
                var agent = new DeviceAgent.DeviceAgent(new PluginRequestResponseMessageHub(hub, Guid.NewGuid()), new PluginMessageHub(hub, Guid.NewGuid()), "Node1", "Device1").Start();
                var printer = new DriverPrinter();
                var helper = printer.CommunicationHelper;
                helper.PortNumber = k.Port;
                helper.NodeName = "Node1";
                helper.LogicalName = "Device1";
                helper.ServiceCommunicator = new ServiceCommunicator(helper.ServiceName,
                    new ServiceCommunicatorOptions("http", helper.HostAddress, helper.PortNumber, "zaldevio", helper.NodeName, helper.LogicalName));

                var printed = printer.PrintText("Hello");

                Assert.True(printed != null && printed.Connected, k.Log);
                Assert.StartsWith("Hello", Encoding.UTF8.GetString(agent.Printed.Single()));
                Assert.True(printer.GetStatus().Connected, k.Log);
            }
        }
    }
}
