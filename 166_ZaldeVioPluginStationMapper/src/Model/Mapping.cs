namespace ZaldeVio.Plugin.StationMapper.Model
{
    /// <summary>
    ///     Represents a mapping of a key (<see cref="Alias" />, <see cref="System.Net.IPAddress" /> or
    ///     <see cref="System.Net.NetworkInformation.PhysicalAddress" />) to either a node/service or a node/machine.
    /// </summary>
    public class Mapping : IMapping
    {
        /// <summary>
        ///     The mapping ID and may reference an <see cref="Alias" />, <see cref="System.Net.IPAddress" /> or
        ///     <see cref="System.Net.NetworkInformation.PhysicalAddress" />.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        ///     The service name to redirect to; mutually exclusive with <see cref="Machine" />.
        /// </summary>
        public string Service { get; set; }

        /// <summary>
        ///     The node name; required if <see cref="Machine" /> or <see cref="Service" /> are specified.
        /// </summary>
        public string Node { get; set; }

        /// <summary>
        ///     The machine name to redirect to; mutually exclusive with <see cref="Service" />.
        /// </summary>
        public string Machine { get; set; }
    }
}
