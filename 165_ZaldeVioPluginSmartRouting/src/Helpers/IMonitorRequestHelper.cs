/*
 * Classifies a request destination as LANRAREL expo or dress, and reports whether each of those is
 * configured.
 */
namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    public interface IMonitorRequestHelper
    {
        bool IsLanrarelExpoRequest(string destinationOfRequest);
        bool IsLanrarelDressRequest(string destinationOfRequest);
        bool IsLanrarelExpoConfigured { get; }
        bool IsLanrarelDressConfigured { get; }
    }
}
