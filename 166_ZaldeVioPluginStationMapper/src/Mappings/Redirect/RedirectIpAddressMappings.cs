using System.ComponentModel.Composition;
using System.Net;
using ZaldeVio.Plugin.StationMapper.Model;

namespace ZaldeVio.Plugin.StationMapper.Mappings.Redirect
{
    /// <summary>
    ///     Provides Redirect access to IP address mappings.
    /// </summary>
    [Export(typeof(IMappings<IPAddress, Mapping>))]
    public class RedirectIpAddressMappings :
        IpAddressMappingsBase<Mapping>
    {
    }
}
