/*
 * Derives an Alias key from a mapping's Id and ignores the request; the Id is trimmed and
 * validated through Alias's implicit string conversion.
 */
using System.ComponentModel.Composition;
using System.Net.Http;
using ZaldeVio.Plugin.StationMapper.Model;

namespace ZaldeVio.Plugin.StationMapper.Discoverers
{
    /// <summary>
    ///     Implements the alias discoverer.
    /// </summary>
    [Export(typeof(IDiscoverer<Alias>))]
    public class AliasDiscoverer : IDiscoverer<Alias>
    {
        /// <inheritdoc />
        public DiscovererType DiscovererType
        {
            get { return DiscovererType.Alias; }
        }

        /// <inheritdoc />
        public Alias DiscoverMappingKey(HttpRequestMessage httpRequestMessage, IMapping mapping)
        {
            // A blank Id, or one with characters other than letters, digits, '-' or '_', throws
            // ArgumentException.
            return (Alias) mapping.Id;
        }

        /// <inheritdoc />
        public Alias Parse(string id)
        {
            return (Alias) id;
        }
    }
}
