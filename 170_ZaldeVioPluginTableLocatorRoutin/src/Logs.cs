/*
 * Holds the numeric log identifiers for this plugin and the descriptor table that
 * TableLocatorRouting exposes as its LogTable.
 */
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.TableLocatorRouting
{
    internal static class Logs
    {
        internal const int FiltersProvided = 3;
        internal const int ProductsSuccessfullyLoaded = 4;
        internal const int OrdersPurged = 5;

        internal const int ExUnhandled = 1000;
        internal const int ProductsDbExceptionWarning = 1001;
        internal const int ProductsDbExceptionFatal = 1002;

        /// <summary>
        /// Only OrdersPurged has a descriptor here; its debug format takes the number of purged
        /// orders as {0} and their order keys as {1}.
        /// </summary>
        internal static readonly LogDescriptor[] Table = new[]
                                                         {
                                                             new LogDescriptor(
                                                                 OrdersPurged,
                                                                 "Purged {0} orders from memory. Order keys: [{1}]",
                                                                 LogType.Debug),
                                                         };
    }
}
