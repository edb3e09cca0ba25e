/*
 * Wraps property lookup so that any exception thrown by the lookup yields the caller's default
 * instead of propagating.
 */
namespace ZaldeVio.Plugin.SystemMonitor.Extensions
{
    using ZaldeVio.Framework.InternalServices;

    public static class SystemPropertiesExtensions
    {
        public static T SafeGet<T>(this ISystemProperties systemProperties, string name, T defaultValue)
        {
            try
            {
                return systemProperties.Get<T>(name, defaultValue);
            }
            catch
            {
                return defaultValue;
            }
        }
    }
}
