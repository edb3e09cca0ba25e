using System.Net.Http;
using ZaldeVio.Plugin.StationMapper.Discoverers;
using ZaldeVio.Plugin.StationMapper.Model;

namespace ZaldeVio.Plugin.StationMapper.Extensions
{
    public static class DiscovererExtensions
    {
        /// <summary>
        /// False, with key left default, when the discoverer cannot give a key for the request.
        /// </summary>
        public static bool TryDiscoverMappingKey<T>(this IDiscoverer<T> discoverer, HttpRequestMessage request, IMapping mapping, out T key)
        {
            key = default(T);
            try
            {
                key = discoverer.DiscoverMappingKey(request, mapping);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The key parsed from id, or default(T) when id does not parse.
        /// </summary>
        public static T GetKey<T>(this IDiscoverer<T> discoverer, string id)
        {
            try
            {
                return discoverer.Parse(id);
            }
            catch
            {
                return default(T);
            }
        }
    }
}
