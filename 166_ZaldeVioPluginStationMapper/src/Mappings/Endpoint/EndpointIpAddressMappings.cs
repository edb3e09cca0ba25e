using System.ComponentModel.Composition;
using System.Net;
using ZaldeVio.Plugin.StationMapper.Model;

namespace ZaldeVio.Plugin.StationMapper.Mappings.Endpoint
{
    /// <summary>
    ///     Provides Endpoint access to IP address mappings.
    /// </summary>
    [Export(typeof(IMappings<IPAddress, EndpointMapping>))]
    public class EndpointIpAddressMappings :
        IpAddressMappingsBase<EndpointMapping>
    {
    }
}
