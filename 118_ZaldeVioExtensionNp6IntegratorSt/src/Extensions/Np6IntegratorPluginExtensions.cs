/*
 * Tells whether a named service should start on load, from its 'startonload' attribute text.
 */
using ZaldeVio.Contracts.PosContracts.Np6Integrator;

namespace ZaldeVio.Extension.Np6Integrator.StationMapper.Extensions
{
    using System;

    public static class Np6IntegratorPluginExtensions
    {
        public static bool IsSetToStart(this INp6IntegratorPlugin np6Integrator, string serviceName)
        {
            // The value is trimmed and compared ignoring case, so " TRUE " counts as set and any
            // other text does not.
            return string.Equals(np6Integrator
                .GetServiceAttributes(serviceName, "startonload", "false")
                .Trim(), "true", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
