using System.Collections.Generic;

namespace ZaldeVio.Plugin.StationMapper.Model
{
    /// <summary>
    ///     Represents an endpoint UI
    /// </summary>
    public class EndpointUi
    {
        /// <summary>
        ///     Configuration parameters.
        /// </summary>
        public IDictionary<string, string> Parameters { get; set; }
    }
}
