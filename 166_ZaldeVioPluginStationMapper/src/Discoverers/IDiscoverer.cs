/*
 * Contract for producing a typed mapping key, either from an HTTP request with an optional mapping
 * or by parsing an id string.
 */
using System.Net.Http;
using ZaldeVio.Plugin.StationMapper.Model;

namespace ZaldeVio.Plugin.StationMapper.Discoverers
{
    public interface IDiscoverer<T>
    {
        DiscovererType DiscovererType { get; }

        T DiscoverMappingKey(HttpRequestMessage httpRequestMessage, IMapping mapping);

        T Parse(string id);
    }
}
