using System.ComponentModel.Composition;
using System.Net.NetworkInformation;
using ZaldeVio.Plugin.StationMapper.Model;

namespace ZaldeVio.Plugin.StationMapper.Mappings.Redirect
{
    /// <summary>
    ///     Provides Redirect access to physical address mappings.
    /// </summary>
    [Export(typeof(IMappings<PhysicalAddress, Mapping>))]
    public class RedirectPhysicalAddressMappings :
        PhysicalAddressMappingsBase<Mapping>
    {
    }
}
