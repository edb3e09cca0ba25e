using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Xunit;
using ZaldeVio.Framework.InternalServices.Topology;

namespace ZaldeVio.Framework.Tests
{
    public class TopologyTests
    {
        private const string TopologyXml = @"
<Topology>
  <Areas>
    <Area name='Store'>
      <Node name='Pos1' type='PosNode' />
      <Area name='Kitchen'>
        <Node name='Kvs1' type='KitchenNode' runWhenDemoted='true' />
      </Area>
    </Area>
  </Areas>
  <NodeTypes>
    <NodeType type='PosNode'><Service type='Printer' logicalName='Receipt' tags='usb, Net' /></NodeType>
  </NodeTypes>
  <ServiceTypes>
    <ServiceType type='Printer'><PluginSet ids='Printer' /><PluginSet exclude='true' tags='legacy' /></ServiceType>
  </ServiceTypes>
  <HardwareTypes>
    <HardwareType name='Laptop'>
      <Peripheral type='Printer' driver='Null' logicalName='Receipt'><Parameter name='Port' value='COM1' /></Peripheral>
    </HardwareType>
  </HardwareTypes>
  <Routes><Route from='till1' to='server' /></Routes>
  <Instances>
    <Instance name='till1' nodes=' Pos1, ,Kvs1,Pos1' hardwareType='Laptop' />
    <Instance name='server' host='backoffice' />
  </Instances>
  <Endpoints>
    <Parameter name='Theme' value='dark' />
    <Endpoint id='Kiosk1' hardwareType='Laptop' description='Front kiosk'>
      <Parameter name='Ip' value='127.0.0.1' />
      <UI><Parameter name='Width' value='1080' /></UI>
      <EndpointPeripheral type='Printer' logicalName='Receipt' nodeName='Pos1'>
        <Parameter name='Port' value='COM3' />
      </EndpointPeripheral>
    </Endpoint>
  </Endpoints>
</Topology>";

        [Fact]
        public void FromXml_reads_instances_nodes_routes_and_endpoints()
        {
            var topology = TopologyData.FromXml(XElement.Parse(TopologyXml));

            var till = topology.Instances.Single(i => i.Name == "till1");
            Assert.Equal(new[] { "Kvs1", "Pos1" }, till.Nodes.OrderBy(n => n));
            Assert.Equal("Laptop", till.HardwareType);
            Assert.Equal("backoffice", topology.Instances.Single(i => i.Name == "server").Host);

            var store = topology.Areas.Single();
            Assert.Equal("Store", store.Name);
            Assert.Same(store, store.Nodes.Single().Area);
            var kvs = store.Children.Single().Nodes.Single();
            Assert.Equal("Kitchen", kvs.Area.Name);
            Assert.True(kvs.ShouldRunWhenDemoted);
            Assert.True(kvs.ShouldReplicateWhenFailover);

            var route = topology.Routes.Single();
            Assert.Equal("till1", route.From);
            Assert.Equal("server", route.To);

            Assert.True(topology.NodeTypes.Single().Services.Single().HasTag(" net "));
            Assert.True(topology.ServiceTypes.Single().PluginSets.Last().Exclude);

            Assert.Equal("dark", topology.EndpointCollection.Parameters["theme"]);
            var endpoint = topology.EndpointCollection.Endpoints.Single();
            Assert.Equal("Kiosk1", endpoint.Id);
            Assert.Equal("Laptop", endpoint.HardwareType);
            Assert.Equal("127.0.0.1", endpoint.Parameters["Ip"]);
            Assert.Equal("1080", endpoint.UIs.Single().Parameters["width"]);
            var peripheral = endpoint.Peripherals.Single();
            Assert.Equal("Printer", peripheral.Type);
            Assert.Null(peripheral.Driver);
            Assert.Equal("Pos1", peripheral.NodeName);
            Assert.Equal("COM3", peripheral.Parameters["Port"]);
        }

        [Fact]
        public void ToXml_gives_back_a_topology_that_reads_the_same()
        {
            var first = TopologyData.FromXml(XElement.Parse(TopologyXml));

            var second = TopologyData.FromXml(XElement.Parse(first.ToXml().ToString()));

            Assert.Equal(first.Instances.Select(i => i.Name), second.Instances.Select(i => i.Name));
            Assert.Equal(first.Areas.Single().Children.Single().Nodes.Single(), second.Areas.Single().Children.Single().Nodes.Single());
            Assert.Equal("server", second.Routes.Single().To);
            var endpoint = second.EndpointCollection.Endpoints.Single();
            Assert.Equal("Front kiosk", endpoint.Description);
            Assert.Equal("COM3", endpoint.Peripherals.Single().Parameters["Port"]);
            Assert.Equal("dark", second.EndpointCollection.Parameters["Theme"]);
        }

        [Fact]
        public void Missing_containers_give_empty_lists_and_a_node_without_type_is_refused()
        {
            var topology = TopologyData.FromXml(XElement.Parse("<Topology><Instances><Instance name='a' /></Instances></Topology>"));
            Assert.Empty(topology.Areas);
            Assert.Empty(topology.Routes);
            Assert.Empty(topology.EndpointCollection.Endpoints);
            Assert.Empty(topology.Instances.Single().Nodes);

            Assert.Throws<XmlException>(() => TopologyData.FromXml(XElement.Parse("<Topology><Areas><Area><Node name='x' /></Area></Areas></Topology>")));
        }

        [Fact]
        public void Merge_lets_the_instance_peripheral_override_the_hardware_type_one()
        {
            var hardware = new Peripheral("Printer", "Epson", "usb", "Receipt") { Parameters = { { "Port", "COM1" }, { "Baud", "9600" } } };
            var instance = new Peripheral("Printer", "Star", "USB") { Parameters = { { "port", "COM2" } } };

            var merged = Peripheral.Merge(hardware, instance);

            Assert.Equal("Star", merged.Driver);
            Assert.Equal("Receipt", merged.LogicalName);
            Assert.Equal("COM2", merged.Parameters["Port"]);
            Assert.Equal("9600", merged.Parameters["Baud"]);
            Assert.False(Peripheral.TypeTagsComparer.Equals(hardware, instance));
            Assert.True(Peripheral.TypeTagsComparer.Equals(hardware, new Peripheral("Printer", "Other", "USB ", "Receipt")));
        }
    }
}
