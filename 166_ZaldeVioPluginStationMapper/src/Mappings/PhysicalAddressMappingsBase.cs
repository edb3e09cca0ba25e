using System.Net.NetworkInformation;
using ZaldeVio.Plugin.StationMapper.Model;

namespace ZaldeVio.Plugin.StationMapper.Mappings
{
    /// <summary>
    ///     Provides access to <see cref="IMapping" />s which relate to <see cref="PhysicalAddress" />es.
    /// </summary>
    /// <typeparam name="TMapping">An implementation of <see cref="IMapping" />.</typeparam>
    public abstract class PhysicalAddressMappingsBase<TMapping> :
        MappingsBase<PhysicalAddress, TMapping>
        where TMapping : IMapping
    {
        /// <inheritdoc />
        public override string ToId(PhysicalAddress key)
        {
            // Upper-casing makes lookups for the same hardware address hit the same stored id
            // regardless of how its text was cased.
            return key.ToString().ToUpperInvariant();
        }
    }
}
