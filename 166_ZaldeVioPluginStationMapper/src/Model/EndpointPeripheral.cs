using System.Collections.Generic;

namespace ZaldeVio.Plugin.StationMapper.Model
{
    /// <summary>
    ///     Represents an endpointPeripheral.
    /// </summary>
    public class EndpointPeripheral
    {
        /// <summary>
        ///     The endpointPeripheral type.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        ///     The driver for the endpointPeripheral.
        /// </summary>
        public string Driver { get; set; }

        /// <summary>
        ///     The node which hosts the endpointPeripheral.
        /// </summary>
        public string NodeName { get; set; }

        /// <summary>
        ///     The endpointPeripheral name on the server.
        /// </summary>
        public string LogicalName { get; set; }

        /// <summary>
        ///     Configuration parameters.
        /// </summary>
        public IDictionary<string, string> Parameters { get; set; }
    }
}
