using System.Collections.Generic;

namespace ZaldeVio.Plugin.StationMapper.Controllers.Peripherals
{
    /// <summary>
    /// An endpoint with its peripherals, as the peripherals page reads and posts it.
    /// </summary>
    public class EndpointWrapper
    {
        public string Id { get; set; }
        public IEnumerable<ResolvedEndpointPeripheralWrapper> Peripherals { get; set; }
    }

    /// <summary>
    /// A peripheral parameter: the endpoint's own value (null when it takes the default) and the
    /// hardware type's default.
    /// </summary>
    public class ParameterWrapper
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string DefaultValue { get; set; }
    }
}
