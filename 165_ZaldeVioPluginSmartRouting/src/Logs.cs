/*
 * Defines the SmartRouting log catalog: integer ids as constants, and a table pairing each id with
 * a format string and a LogType.
 */
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.SmartRouting
{
    internal static class Logs
    {
        //[Publics and Internals]

        internal const int FiltersProvided = 3;
        /// <summary>
        /// Ids below 1000 are informational messages; ids from 1000 up report failures.
        /// </summary>
        internal const int ProductsSuccessfullyLoaded = 4;
        /// <summary>
        /// Takes two arguments: the purge count and the joined order keys.
        /// </summary>
        internal const int OrdersPurged = 5;

        internal const int ExUnhandled = 1000;
        internal const int ProductsDbExceptionWarning = 1001;
        internal const int ProductsDbExceptionFatal = 1002;
        internal const int ProductNotFound = 1003;
        internal const int NoProductsWereFound = 1004;

        /// <summary>
        /// Every placeholder count in a format must match the arguments supplied with that id.
        /// Under the Critical heading, the entries actually use the Critical, Warning and Fatal
        /// types.
        /// </summary>
        internal static readonly LogDescriptor[] Table =
        {
            // Normal
            new LogDescriptor(FiltersProvided, "Filters requested. Total {0}", LogType.Normal),
            new LogDescriptor(ProductsSuccessfullyLoaded, "Products successfully loaded.", LogType.Normal),
            new LogDescriptor(OrdersPurged, "Purged {0} orders from memory. Order keys: [{1}]", LogType.Normal),

            // Critical
            new LogDescriptor(ExUnhandled, "{0} Unhandled Exception: {1} {2}", LogType.Critical),
            new LogDescriptor(ProductsDbExceptionWarning, "Failed to load products from ProductsDb Plugin - {0} of {1}. Exceptions: {2}. Inner Exception: {3}", LogType.Warning),
            new LogDescriptor(ProductsDbExceptionFatal, "Failed to load products from ProductsDb {0} times - it has reached the maximum number of attempts", LogType.Fatal),
            new LogDescriptor(ProductNotFound, "Product code was not found: {0}", LogType.Critical),
            new LogDescriptor(NoProductsWereFound, "No products were found", LogType.Fatal),
        };
    }
}
