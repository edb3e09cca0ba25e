using System.ComponentModel.Composition;
using ZaldeVio.Plugin.StationMapper.Model;

namespace ZaldeVio.Plugin.StationMapper.Mappings.Endpoint
{
    /// <summary>
    ///     Provides Endpoint access to alias mappings.
    /// </summary>
    [Export(typeof(IMappings<Alias, EndpointMapping>))]
    public class EndpointAliasMappings :
        AliasMappingsBase<EndpointMapping>
    {
    }
}
