/*
 * Updates the peripherals of the endpoint with the given id from a sequence.
 */
using System.Collections.Generic;
using ZaldeVio.Framework.InternalServices.Topology;

namespace ZaldeVio.Framework.Microkernel.Topology.Elements
{
    public interface IEndpointsElement
    {
        void UpdateEndpointPeripherals(string endpointId, IEnumerable<EndpointPeripheral> endpointPeripherals);
    }
}
