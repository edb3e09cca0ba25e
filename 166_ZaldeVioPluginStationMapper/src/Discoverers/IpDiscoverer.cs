using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using ZaldeVio.Plugin.StationMapper.Extensions;
using ZaldeVio.Plugin.StationMapper.Model;

namespace ZaldeVio.Plugin.StationMapper.Discoverers
{
    /// <summary>
    ///     Implements the IP address discoverer: the key is the address of the station that asks.
    /// </summary>
    [Export(typeof(IDiscoverer<IPAddress>))]
    public class IpDiscoverer : IDiscoverer<IPAddress>
    {
        /// <inheritdoc />
        public DiscovererType DiscovererType
        {
            get { return DiscovererType.Ip; }
        }

        /// <inheritdoc />
        public IPAddress DiscoverMappingKey(HttpRequestMessage httpRequestMessage, IMapping mapping)
        {
            return httpRequestMessage.GetClientIpAddress();
        }

        /// <inheritdoc />
        public IPAddress Parse(string id)
        {
            return IPAddress.Parse(id);
        }
    }
}
