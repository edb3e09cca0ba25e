/*
 * Translation lookups that return all static key/text pairs and a localized name for a service.
 */
using System.Collections.Generic;

namespace ZaldeVio.Plugin.StationMapper.Services
{
    public interface II18N
    {
        IDictionary<string, string> GetAllStaticKeys();

        string GetServiceNameTranslation(string serviceName);
    }
}
