/*
 * Carries the plugin locale, colour database and media broker that sections pass down to their
 * parameters through SetConfigurationContext.
 */
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.MediaDb;

namespace ZaldeVio.Framework.Configuration
{
    public class ConfigurationContext
    {
        public string PluginLocale { get; set; }

        public IColorDb ColorDb { get;  set; }

        public IMediaBroker MediaBroker { get; set; }
    }
}
