using System.ComponentModel.Composition;
using System.Net.Http;
using System.Net.NetworkInformation;
using ZaldeVio.Plugin.StationMapper.Extensions;
using ZaldeVio.Plugin.StationMapper.Model;
using ZaldeVio.Plugin.StationMapper.Services;

namespace ZaldeVio.Plugin.StationMapper.Discoverers
{
    /// <summary>
    ///     Implements the MAC address discoverer: the key is the hardware address of the station
    ///     that asks, resolved from its IP address.
    /// </summary>
    [Export(typeof(IDiscoverer<PhysicalAddress>))]
    public class MacDiscoverer : IDiscoverer<PhysicalAddress>
    {
        [Import]
        public IPhysicalAddressResolver PhysicalAddressResolver { get; set; }

        /// <inheritdoc />
        public DiscovererType DiscovererType
        {
            get { return DiscovererType.Mac; }
        }

        /// <inheritdoc />
        public PhysicalAddress DiscoverMappingKey(HttpRequestMessage httpRequestMessage, IMapping mapping)
        {
            return PhysicalAddressResolver.GetPhysicalAddress(httpRequestMessage.GetClientIpAddress());
        }

        /// <inheritdoc />
        public PhysicalAddress Parse(string id)
        {
            // PhysicalAddress.Parse takes upper-case hex digits only ("001A2B3C4D5E" or "00-1A-...").
            return PhysicalAddress.Parse(id.ToUpperInvariant());
        }
    }
}
