using System.Net;

namespace ZaldeVio.Plugin.StationMapper.Controllers.Mappings.Redirect
{
    /// <summary>
    /// Manages IP mappings.
    /// </summary>
    public class IpMappingsController : RedirectMappingsControllerBase<IPAddress>
    {
    }
}
