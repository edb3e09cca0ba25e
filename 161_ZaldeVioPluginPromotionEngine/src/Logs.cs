/*
 * Log message table for the plugin. Each integer id is paired with a format string and a severity.
 * The ids are the constants above, and the {0}/{1} placeholders are filled from the arguments
 * given when an entry is logged.
 */
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.PromotionEngine
{
    static class Logs
    {
        internal const int CreateAndStartCacheTasksError = 1;
        internal const int PromotionChangedError = 2;
        internal const int PromotionParseError = 3;

        /// <summary>
        /// Every descriptor reuses one of the constants, so each id and its message stay in step. A
        /// promotion parse failure is logged as Critical, and the other two entries as Error.
        /// </summary>
        internal static readonly LogDescriptor[] Table =
            {
                new LogDescriptor(CreateAndStartCacheTasksError, "Error trying to start cacke tasks. Error: {0}", LogType.Error),
                new LogDescriptor(PromotionChangedError, "Error importing change promotion. Error: {0}. Message: {1}", LogType.Error),
                new LogDescriptor(PromotionParseError, "Ignored wrong promotion XML for Promotion Id: {0}", LogType.Critical)
            };
    }
}
