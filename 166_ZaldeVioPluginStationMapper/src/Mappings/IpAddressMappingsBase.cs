using System.Net;
using ZaldeVio.Plugin.StationMapper.Model;

namespace ZaldeVio.Plugin.StationMapper.Mappings
{
    /// <summary>
    ///     Provides access to <see cref="IMapping" />s which relate to <see cref="IPAddress" />es.
    /// </summary>
    /// <typeparam name="TMapping">An implementation of <see cref="IMapping" />.</typeparam>
    public abstract class IpAddressMappingsBase<TMapping> :
        MappingsBase<IPAddress, TMapping>
        where TMapping : IMapping
    {
        /// <inheritdoc />
        public override string ToId(IPAddress key)
        {
            // The address text is used as is, with no case folding applied.
            return key.ToString();
        }
    }
}
