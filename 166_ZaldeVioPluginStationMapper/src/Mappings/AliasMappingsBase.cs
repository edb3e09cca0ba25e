using ZaldeVio.Plugin.StationMapper.Model;

namespace ZaldeVio.Plugin.StationMapper.Mappings
{
    /// <summary>
    ///     Provides access to <see cref="IMapping" />s which relate to <see cref="Alias" />es.
    /// </summary>
    /// <typeparam name="TMapping">An implementation of <see cref="IMapping" />.</typeparam>
    public abstract class AliasMappingsBase<TMapping> :
        MappingsBase<Alias, TMapping>
        where TMapping : IMapping
    {
        /// <inheritdoc />
        public override string ToId(Alias key)
        {
            // Upper-casing matches the case-insensitive equality of Alias, so "ab" and "AB" read
            // and write the same stored mapping.
            return key.ToString().ToUpperInvariant();
        }
    }
}
