using System.ComponentModel.Composition;
using ZaldeVio.Plugin.StationMapper.Model;

namespace ZaldeVio.Plugin.StationMapper.Mappings.Redirect
{
    /// <summary>
    ///     Provides Redirect access to alias mappings.
    /// </summary>
    [Export(typeof(IMappings<Alias, Mapping>))]
    public class RedirectAliasMappings :
        AliasMappingsBase<Mapping>
    {
    }
}
