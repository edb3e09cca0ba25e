/*
 * Plain result holders that pair an endpoint with its hardware type, parameters and per-peripheral
 * resolution. Each peripheral entry carries the chosen driver and parameters.
 */
using System;
using System.Collections.Generic;

namespace ZaldeVio.Framework.InternalServices.Topology
{
    [Serializable]
    public class ResolvedEndpoint
    {
        public ResolvedEndpoint()
        {
            // This dictionary uses the default case-sensitive comparer, unlike the parameter
            // dictionaries of EndpointUi and Peripheral.
            Parameters = new Dictionary<string, string>();
            Peripherals = new List<ResolvedEndpointPeripheral>();
        }

        public Endpoint Endpoint { get; set; }
        public HardwareType HardwareType { get; set; }
        public IDictionary<string, string> Parameters { get; set; }
        public IList<ResolvedEndpointPeripheral> Peripherals { get; set; }
    }

    [Serializable]
    public class ResolvedEndpointPeripheral
    {
        public EndpointPeripheral EndpointPeripheral { get; set; }
        public Peripheral Peripheral { get; set; }
        public string Driver { get; set; }
        public IDictionary<string, string> Parameters { get; set; }
    }
}
