using ZaldeVio.Plugin.StationMapper.Model;

namespace ZaldeVio.Plugin.StationMapper.Controllers.Endpoint
{
    /// <summary>
    /// Finds a service endpoint by alias.
    /// </summary>
    public class EndpointByAliasController : EndpointByControllerBase<Alias>
    {
    }
}
