/*
 * Declares the single Started log id and its table entry, a debug message formatting one argument.
 */
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.AutoBundling
{
    internal static class Logs
    {
        internal const int Started = 1;

        internal static readonly LogDescriptor[] Table =
        {
            new LogDescriptor(Started, "Plugin started: {0}", LogType.DEBUG)
        };
    }
}
