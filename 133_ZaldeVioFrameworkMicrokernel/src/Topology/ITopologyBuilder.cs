/*
 * Builds the topology as one XElement, starts and stops watching for changes signalled by the
 * parameterless Changed event, and updates an endpoint's peripherals.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using ZaldeVio.Framework.InternalServices.Topology;

namespace ZaldeVio.Framework.Microkernel.Topology
{
    public delegate void TopologyChangedEventHandler();

    public interface ITopologyBuilder
    {
        event TopologyChangedEventHandler Changed;
        XElement Build();
        void WatchForChanges();
        void StopWatchingChanges();
        void UpdateEndpointPeripherals(
            string endpointId,
            IEnumerable<EndpointPeripheral> endpointPeripherals
        );
    }
}
