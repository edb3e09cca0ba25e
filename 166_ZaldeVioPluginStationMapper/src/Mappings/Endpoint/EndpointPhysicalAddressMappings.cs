using System.ComponentModel.Composition;
using System.Net.NetworkInformation;
using ZaldeVio.Plugin.StationMapper.Model;

namespace ZaldeVio.Plugin.StationMapper.Mappings.Endpoint
{
    /// <summary>
    ///     Provides Endpoint access to physical address mappings.
    /// </summary>
    [Export(typeof(IMappings<PhysicalAddress, EndpointMapping>))]
    public class EndpointPhysicalAddressMappings :
        PhysicalAddressMappingsBase<EndpointMapping>
    {
    }
}
