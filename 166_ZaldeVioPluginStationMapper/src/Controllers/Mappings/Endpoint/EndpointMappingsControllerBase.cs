/*
 * Binds the generic mappings controller to EndpointMapping records, keyed by whatever T a subclass
 * supplies.
 */
using ZaldeVio.Plugin.StationMapper.Extensions;
using ZaldeVio.Plugin.StationMapper.Model;
using System.Net.Http;
using System.Net.NetworkInformation;

namespace ZaldeVio.Plugin.StationMapper.Controllers.Mappings.Endpoint
{
    public class EndpointMappingsControllerBase<T> : MappingsControllerBase<T, EndpointMapping>
    {
    }
}
