/*
 * Resolves an instance by name from topology and plugin descriptors, updates one for new topology,
 * and resolves an endpoint by id and hardware type.
 */
using System.Collections.Generic;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.InternalServices.Topology;

namespace ZaldeVio.Framework.Microkernel.Topology
{
    public interface IResolvedInstanceFactory
    {
        ResolvedInstance ResolveInstance(
            string name,
            TopologyData topology,
            IEnumerable<PluginDescriptor> pluginDescriptors);
        ResolvedInstance UpdateTopology(ResolvedInstance resolvedInstance, TopologyData newTopology);
        ResolvedEndpoint ResolveEndpoint(string endpointId, string hardwareTypeName, TopologyData topologyData);
    }
}
