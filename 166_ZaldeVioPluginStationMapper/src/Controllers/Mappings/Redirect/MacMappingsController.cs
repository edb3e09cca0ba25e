using System.Net.NetworkInformation;

namespace ZaldeVio.Plugin.StationMapper.Controllers.Mappings.Redirect
{
    /// <summary>
    /// Manages MAC mappings.
    /// </summary>
    public class MacMappingsController : RedirectMappingsControllerBase<PhysicalAddress>
    {
    }
}
