/*
 * Raises TopologyChanged, returns the resolved instance, takes peripherals for an endpoint id, and
 * resolves an endpoint for a hardware type name.
 */
namespace ZaldeVio.Framework.InternalServices.Topology
{
    using System;
    using System.Collections.Generic;

    public interface ITopology
    {
        event EventHandler<TopologyChangedEventArgs> TopologyChanged;

        ResolvedInstance GetResolvedInstance();

        void UpdateEndpointPeripherals(string endpointId, IEnumerable<EndpointPeripheral> endpointPeripherals);

        ResolvedEndpoint ResolveEndpoint(string endpointId, string hardwareTypeName);
    }
}
