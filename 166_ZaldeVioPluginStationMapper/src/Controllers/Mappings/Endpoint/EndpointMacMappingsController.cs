using System.Net.NetworkInformation;

namespace ZaldeVio.Plugin.StationMapper.Controllers.Mappings.Endpoint
{
    /// <summary>
    /// Manages MAC mappings.
    /// </summary>
    public class EndpointMacMappingsController : EndpointMappingsControllerBase<PhysicalAddress>
    {
    }
}
