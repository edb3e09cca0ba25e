using System.Net;

namespace ZaldeVio.Plugin.StationMapper.Controllers.Mappings.Endpoint
{
    /// <summary>
    /// Manages IP mappings.
    /// </summary>
    public class EndpointIpMappingsController : EndpointMappingsControllerBase<IPAddress>
    {
    }
}
