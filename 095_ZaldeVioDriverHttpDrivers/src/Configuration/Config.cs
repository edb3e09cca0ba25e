/*
 * Configuration section "HttpDriversConfig" with two integer timeouts in seconds. The cashless and
 * scanner drivers turn these into acknowledgment and response timeouts for each request. The
 * defaults are 3 and 300.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Driver.HttpDrivers.Configuration
{
    public class Config : ConfigurationSectionHolder
    {
        public readonly IntParameter DeviceAcknowledgmentTimeout =
            new IntParameter(nameof(DeviceAcknowledgmentTimeout),
                           "Defines the number of seconds to wait for a device to acknowledge a command received.")
            { DefaultValue = 3 };

        /// <summary>
        /// The default of 300 seconds is 5 minutes, a hundred times the acknowledgment default.
        /// </summary>
        public readonly IntParameter DeviceResponseTimeout =
            new IntParameter(nameof(DeviceResponseTimeout),
                           "Defines the number of seconds to wait for a device to respond to a command received.")
            { DefaultValue = 300 };

        public Config() : base("HttpDriversConfig", "HTTP Drivers configuration") { }
    }
}
