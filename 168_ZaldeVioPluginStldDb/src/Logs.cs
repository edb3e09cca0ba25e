/*
 * Defines the plugin's log messages as a table of descriptors, each pairing a small local id with
 * a format string, a log type, an event id and a level. StldDbPlugin exposes the table through
 * LogTable and writes entries by local id, passing the values for each format placeholder. Error
 * entries use LogType.Diagnostics with EventLogLevel.Error, and information entries use
 * LogType.Information with EventLogLevel.Information. Within this table the error event ids fall
 * in the 5048 to 5050 range and the information ones in 1058 to 1061.
 */
using System.Collections.Generic;

using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.StldDb
{
    /// <summary>
    /// Static, so the table is built once and shared by every plugin instance.
    /// </summary>
    public static class Logs
    {
        #region Constants

        /// <summary>
        /// The id constants index the descriptor table below; the EventId constants are the
        /// event ids passed to each descriptor.
        /// </summary>
        public const int XmlParseError = 1;

        /// <summary>
        /// Written by Store when saving the records fails; {0} receives the exception message, and
        /// the exception is then rethrown.
        /// </summary>
        public const int PersistStldRecordError = 2;

        /// <summary>
        /// Written each time the purge timer is rebuilt; {0} is the nearest purge time that was
        /// chosen.
        /// </summary>
        public const int PurgeInformation = 3;

        /// <summary>
        /// Written when the operating system reports a clock change, just before the purge timer is
        /// rebuilt.
        /// </summary>
        public const int SystemClockChanged = 4;

        /// <summary>
        /// Written when the TimesToExecutePurge list changes, before rescheduling.
        /// </summary>
        public const int ParameterChanged = 5;

        /// <summary>
        /// Written when a purge run throws; {0} is the exception message, and the full exception
        /// goes to the debug log.
        /// </summary>
        public const int PurgeFailed = 6;

        /// <summary>
        /// Written after a purge run completes; {0} is the number of deleted records and {1} is the
        /// age cutoff that was used.
        /// </summary>
        public const int PurgeFinished = 7;

        /// <summary>
        /// Each descriptor below pairs a local id constant with the EventId constant of the same
        /// name, so adding a message means adding both constants and one table entry.
        /// </summary>
        public const int EventIdXmlParseError = 5048;

        /// <summary>
        /// Continues the error range directly after the XML parse error.
        /// </summary>
        public const int EventIdPersistStldRecordError = 5049;

        /// <summary>
        /// Start of the information range, which continues up to 1061 for PurgeFinished.
        /// </summary>
        public const int EventIdPurgeInformation = 1058;

        public const int EventIdSystemClockChanged = 1059;

        public const int EventIdParameterChanged = 1060;

        /// <summary>
        /// PurgeFailed is an error, so it continues the error range after 5049 rather than the
        /// information range.
        /// </summary>
        public const int EventIdPurgeFailed = 5050;

        /// <summary>
        /// Last information id, following ParameterChanged.
        /// </summary>
        public const int EventIdPurgeFinished = 1061;

        #endregion

        #region Properties

        /// <summary>
        /// Entries appear in order of local ids 1 to 7, and the two trailing arguments are empty
        /// strings in every entry.
        /// </summary>
        public static readonly IEnumerable<LogDescriptor> Table = new[]
                                                                      {
                                                                          new LogDescriptor(XmlParseError,
                                                                                            "Error trying to parse STLD xml. Error: {0}",
                                                                                            LogType.Diagnostics,
                                                                                            EventIdXmlParseError,
                                                                                            EventLogLevel.Error,
                                                                                            string.Empty,
                                                                                            string.Empty),
                                                                          new LogDescriptor(PersistStldRecordError,
                                                                                            "Error trying to persist STLD record. Error: {0}",
                                                                                            LogType.Diagnostics,
                                                                                            EventIdPersistStldRecordError,
                                                                                            EventLogLevel.Error,
                                                                                            string.Empty,
                                                                                            string.Empty),
                                                                          new LogDescriptor(PurgeInformation,
                                                                                            "STLD records will be purged every day at {0}.",
                                                                                            LogType.Information,
                                                                                            EventIdPurgeInformation,
                                                                                            EventLogLevel.Information,
                                                                                            string.Empty,
                                                                                            string.Empty),
                                                                          new LogDescriptor(SystemClockChanged,
                                                                                            "System clock changed, recreating scheduler for STLD purge.",
                                                                                            LogType.Information,
                                                                                            EventIdSystemClockChanged,
                                                                                            EventLogLevel.Information,
                                                                                            string.Empty,
                                                                                            string.Empty),
                                                                          new LogDescriptor(ParameterChanged,
                                                                                            "'TimeToExecutePurge' parameter changed, recreating scheduler for STLD purge.",
                                                                                            LogType.Information,
                                                                                            EventIdParameterChanged,
                                                                                            EventLogLevel.Information,
                                                                                            string.Empty,
                                                                                            string.Empty),
                                                                          new LogDescriptor(PurgeFailed,
                                                                                            "Failed to delete old STLD event records. Error: {0}",
                                                                                            LogType.Diagnostics,
                                                                                            EventIdPurgeFailed,
                                                                                            EventLogLevel.Error,
                                                                                            string.Empty,
                                                                                            string.Empty),
                                                                          new LogDescriptor(PurgeFinished,
                                                                                            "Deleted {0} STLD event record(s) older than {1}.",
                                                                                            LogType.Information,
                                                                                            EventIdPurgeFinished,
                                                                                            EventLogLevel.Information,
                                                                                            string.Empty,
                                                                                            string.Empty)
                                                                      };

        #endregion
    }
}
