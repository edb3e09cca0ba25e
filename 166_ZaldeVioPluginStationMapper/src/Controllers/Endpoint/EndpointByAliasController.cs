using ZaldeVio.Plugin.StationMapper.Endpoint;
using ZaldeVio.Plugin.StationMapper.Model;
using ZaldeVio.Plugin.StationMapper.Properties;

namespace ZaldeVio.Plugin.StationMapper.Controllers.Endpoint
{
    /// <summary>
    /// Finds a service endpoint by alias.
    /// </summary>
    public class EndpointByAliasController : EndpointByControllerBase<Alias>
    {
    }
}
