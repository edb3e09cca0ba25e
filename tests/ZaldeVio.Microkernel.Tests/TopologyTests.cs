using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Exceptions;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.Topology;
using ZaldeVio.Framework.Microkernel;
using ZaldeVio.Framework.Microkernel.Topology;
using Xunit;

namespace ZaldeVio.Microkernel.Tests
{
    public class TopologyTests
    {
        private const string Topology = @"
<Topology>
  <Instances>
    <Instance name='store1' nodes='pos1,kvs1' />
    <Instance name='store2' nodes='pos2' />
  </Instances>
  <Areas>
    <Area name='Front'>
      <Node name='pos1' type='Pos' />
      <Area name='Kitchen'><Node name='kvs1' type='Kvs' /></Area>
    </Area>
  </Areas>
  <NodeTypes>
    <NodeType type='Pos'><Service type='Orders' logicalName='Orders1' /><Service type='Printing' /></NodeType>
    <NodeType type='Kvs'><Service type='Orders' /></NodeType>
  </NodeTypes>
  <ServiceTypes>
    <ServiceType type='Orders'><PluginSet ids='Alpha,ZaldeVio.Plugin.Beta.dll' /><PluginSet exclude='true' ids='Beta' /></ServiceType>
  </ServiceTypes>
  <Routes>
    <Route from='store1' to='store2' />
    <Route from='store2' to='store1' />
  </Routes>
</Topology>";

        private static IResolvedInstanceFactory Factory()
        {
            var container = Kernel.Compose(typeof(ResolvedInstanceFactory), typeof(SystemProperties));
            container.GetExportedValue<ISystemProperties>().SetMany(DefaultSystemProperties.DefaultProperties);
            return container.GetExportedValue<IResolvedInstanceFactory>();
        }

        private static PluginDescriptor Plugin(string shortName)
        {
            var file = "ZaldeVio.Plugin." + shortName + ".dll";
            return new PluginDescriptor { ShortName = shortName, AssemblyFile = file, AssemblyLocation = "plugins/" + shortName + "/" + file };
        }

        [Fact]
        public void Instance_resolves_to_its_nodes_services_plugins_and_routes()
        {
            var data = TopologyData.FromXml(XElement.Parse(Topology));
            var printer = Plugin("Printer");
            printer.MetaDataAttributes = new PluginMetaDataAttribute[] { new PluginServiceTypeAttribute("Printing") };
            var plugins = new[] { Plugin("Alpha"), Plugin("Beta"), printer };

            var resolved = Factory().ResolveInstance("store1", data, plugins);

            Assert.Equal(new[] { "pos1", "kvs1" }, resolved.Nodes.Select(n => n.Node.Name));
            var pos = resolved.Nodes[0];
            Assert.Equal(new[] { "Orders", "Printing" }, pos.Services.Select(s => s.Service.Type));
            // The exclude set removes Beta; a service type missing from ServiceTypes takes the plugins that declare it.
            Assert.Equal(new[] { "Alpha" }, pos.Services[0].Plugins.Select(p => p.ShortName));
            Assert.Equal(new[] { "Printer" }, pos.Services[1].Plugins.Select(p => p.ShortName));
            Assert.Equal(new[] { "store2" }, resolved.Routes);
        }

        [Fact]
        public void Node_missing_from_the_areas_is_an_invalid_topology()
        {
            var data = TopologyData.FromXml(XElement.Parse(Topology));

            Assert.Throws<InvalidTopologyException>(() => Factory().ResolveInstance("store2", data, new PluginDescriptor[0]));
        }
    }
}
