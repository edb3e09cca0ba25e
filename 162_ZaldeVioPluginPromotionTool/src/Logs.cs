/*
 * Declares numeric ids for the promotion tool's log events and a table that pairs each id with a
 * message template and a severity, so a log call names an id and supplies the placeholder
 * arguments.
 */
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.PromotionTool
{
    static class Logs
    {
        /// <summary>
        /// Each constant here appears once in Table below, and the numbering skips 2.
        /// </summary>
        internal const int StorePromotionError = 1;
        internal const int QueryPromotionByRedemptionModeError = 3;
        internal const int ImportPromotionFileError = 4;
        internal const int CanImportPromotionFileError = 5;
        internal const int PromotionInactiveInformation = 6;
        internal const int LoadExclusivePromotionsIds = 7;
        /// <summary>
        /// This is a warning because, per its message, the promotion is still used and only its
        /// exclusive attribute is ignored.
        /// </summary>
        internal const int PromotionMismatchConfig = 8;
        internal const int LoadEveryDayPromotionsIds = 9;
        internal const int PromotionInvalidValue = 10;

        /// <summary>
        /// Messages use composite-format placeholders filled in {0}, {1} order; the redemption-mode
        /// query failure is the only Fatal entry, and the rest are Error or Warning.
        /// </summary>
        internal static readonly LogDescriptor[] Table =
        {
            new LogDescriptor(StorePromotionError, "Error trying to Store the new Promotion: {0}", LogType.Error),
            new LogDescriptor(QueryPromotionByRedemptionModeError, "Error trying to retrieve the result of the Query Promotions by RedemptionMode: {0} error: {1}", LogType.Fatal),
            new LogDescriptor(ImportPromotionFileError, "Error trying to import promotion file: {0}. Error: {1}", LogType.Error),
            new LogDescriptor(CanImportPromotionFileError, "Error trying to check if can import promotion file: {0}. Error: {1}", LogType.Error),
            new LogDescriptor(PromotionInactiveInformation, "Promotion {0} was set as inactive.", LogType.Error),
            new LogDescriptor(LoadExclusivePromotionsIds, "Error trying to fetch the exclusive promotions Ids.", LogType.Error),
            new LogDescriptor(PromotionMismatchConfig, "Promotion {0} is a EveryDay promotion and exclusive. Ignoring exclusive attribute", LogType.Warning),
            new LogDescriptor(LoadEveryDayPromotionsIds, "Error trying to fetch the EveryDay promotions Ids.", LogType.Error),
            new LogDescriptor(PromotionInvalidValue, "Promotion {0} is configured with parameter {1} with invalid value. Promotion is not loaded", LogType.Warning)
        };
    }
}
