namespace ZaldeVio.Plugin.StationMapper.Model
{
    /// <summary>
    ///     Represents an endpoint mapping.
    /// </summary>
    public class EndpointMapping : IMapping
    {
        /// <summary>
        ///     The mapping ID and may reference an <see cref="Alias" />, <see cref="System.Net.IPAddress" /> or
        ///     <see cref="System.Net.NetworkInformation.PhysicalAddress" />.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        ///     The ID of the endpoint that succeeded the ID of the mapping.
        /// </summary>
        public string EndpointId { get; set; }
    }
}
