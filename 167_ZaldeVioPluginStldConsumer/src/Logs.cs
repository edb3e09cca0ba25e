/*
 * Maps the plugin's numeric log identifiers to message templates and severities; the plugin
 * exposes Table through its LogTable property and passes these identifiers, with format arguments,
 * to its logger.
 */
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.StldConsumer
{
    static class Logs
    {
        internal const int Started = 1;
        internal const int ErrorImporting = 2;
        internal const int UnexpectedError = 3;
        /// <summary>
        /// Both empty-response entries take the business day as {0} and the checkpoint as {1};
        /// ErrorOldDate is written when the requested day is older than yesterday,
        /// WarningEmptyResponse otherwise.
        /// </summary>
        internal const int ErrorOldDate = 4;
        internal const int WarningEmptyResponse = 5;

        internal static readonly LogDescriptor[] Table =
        {
            new LogDescriptor(Started, "Plugin started: {0}", LogType.Information),
            new LogDescriptor(ErrorImporting, "Error importing STLD data: {0}", LogType.Error),
            new LogDescriptor(UnexpectedError, "Unexpected Error importing STLD data: {0}", LogType.Warning),

            new LogDescriptor(ErrorOldDate, "The WayStation returned an empty response for business day {0} and checkpoint {1}. The consumer will ignore this date from now on because it is an old date. " +
                                            "The next request will be performed with an empty date", LogType.Error),
            new LogDescriptor(WarningEmptyResponse, "The WayStation returned an empty response for business day {0} and checkpoint {1}. " +
                                            "This error will not be reported until the next successful import", LogType.Warning)
        };

    }
}
