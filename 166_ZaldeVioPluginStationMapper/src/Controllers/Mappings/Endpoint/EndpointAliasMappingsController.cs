using ZaldeVio.Plugin.StationMapper.Model;

namespace ZaldeVio.Plugin.StationMapper.Controllers.Mappings.Endpoint
{
    /// <summary>
    /// Manages alias mappings.
    /// </summary>
    public class EndpointAliasMappingsController : EndpointMappingsControllerBase<Alias>
    {
    }
}
