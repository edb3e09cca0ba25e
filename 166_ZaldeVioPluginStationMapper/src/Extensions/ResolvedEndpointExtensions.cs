using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices.Topology;
using ZaldeVio.Plugin.StationMapper.Controllers.Peripherals;

namespace ZaldeVio.Plugin.StationMapper.Extensions
{
    public static class ResolvedEndpointExtensions
    {
        /// <summary>
        /// The endpoint as this plugin answers it, with the resolved parameters, drivers and
        /// peripheral parameters; null for null (an endpoint the topology does not know).
        /// </summary>
        public static Model.Endpoint ToEndpoint(this ResolvedEndpoint resolvedEndpoint)
        {
            if (resolvedEndpoint == null) return null;
            return new Model.Endpoint
            {
                Id = resolvedEndpoint.Endpoint.Id,
                HardwareType = resolvedEndpoint.Endpoint.HardwareType,
                Description = resolvedEndpoint.Endpoint.Description,
                Parameters = resolvedEndpoint.Parameters,
                UIs = resolvedEndpoint.Endpoint.UIs.Select(ui => new Model.EndpointUi { Parameters = ui.Parameters }).ToList(),
                Peripherals = resolvedEndpoint.Peripherals.Select(
                    it => new Model.EndpointPeripheral
                    {
                        Type = it.EndpointPeripheral.Type,
                        Driver = it.Driver,
                        NodeName = it.EndpointPeripheral.NodeName,
                        LogicalName = it.EndpointPeripheral.LogicalName,
                        Parameters = it.Parameters
                    }).ToList()
            };
        }

        /// <summary>
        /// The endpoint's own peripheral settings beside the hardware type's defaults, for editing.
        /// </summary>
        public static EndpointWrapper ToEndpointWrapper(this ResolvedEndpoint resolvedEndpoint)
        {
            return new EndpointWrapper
            {
                Id = resolvedEndpoint.Endpoint.Id,
                Peripherals = resolvedEndpoint.Peripherals.Select(
                    it => new ResolvedEndpointPeripheralWrapper
                    {
                        Type = it.EndpointPeripheral.Type,
                        NodeName = it.EndpointPeripheral.NodeName,
                        LogicalName = it.EndpointPeripheral.LogicalName,
                        Driver = it.EndpointPeripheral.Driver,
                        DefaultDriver = it.Peripheral == null ? null : it.Peripheral.Driver,
                        Parameters = ToParameterWrappers(it)
                    }).ToList()
            };
        }

        static List<ParameterWrapper> ToParameterWrappers(ResolvedEndpointPeripheral peripheral)
        {
            var defaults = peripheral.Peripheral == null ? new Dictionary<string, string>() : peripheral.Peripheral.Parameters;
            return defaults.Keys.Union(peripheral.EndpointPeripheral.Parameters.Keys)
                .Select(
                    name => new ParameterWrapper
                    {
                        Name = name,
                        Value = peripheral.EndpointPeripheral.Parameters.TryGetValue(name, out var value) ? value : null,
                        DefaultValue = defaults.TryGetValue(name, out var defaultValue) ? defaultValue : null
                    }).ToList();
        }

        /// <summary>
        /// The peripheral as the topology stores it; parameters without a value are left to the
        /// hardware type's defaults.
        /// </summary>
        public static EndpointPeripheral ToEndpointPeripheral(this ResolvedEndpointPeripheralWrapper peripheral)
        {
            var endpointPeripheral = new EndpointPeripheral
            {
                Type = peripheral.Type,
                Driver = peripheral.Driver,
                NodeName = peripheral.NodeName,
                LogicalName = peripheral.LogicalName
            };
            peripheral.Parameters.Where(it => it.Value != null).Each(it => endpointPeripheral.Parameters[it.Name] = it.Value);
            return endpointPeripheral;
        }
    }
}
