/*
 * Defines the plugin's log catalogue. Each entry pairs a local log ID with an event-log code.
 * Table binds every ID to a message template, a log type, an event-log level and its code. The
 * plugin exposes Table through LogTable and then writes entries by local ID, passing arguments
 * that fill the {0} and {1} placeholders.
 */
using System;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.Np6ViewAdapter
{
    internal static class Logs
    {
        /// <summary>
        /// Local IDs 1 to 9 are the values callers pass to Log.Write, and each of them appears
        /// exactly once in Table.
        /// </summary>
        public const Int32 SaleParseError = 1;
        public const Int32 SaleStoreError = 2;
        public const Int32 StoreViewError = 3;
        public const Int32 PurgeInformation = 4;
        public const Int32 SystemClockChanged = 5;
        public const Int32 ParameterChanged = 6;
        public const Int32 PurgeFailed = 7;
        public const Int32 PurgeFinished = 8;
        public const Int32 ViewPersistenceInfo = 9;

        /// <summary>
        /// Event-log codes: the four error entries use 5056 to 5059, and the informational entries
        /// use 1067 to 1070 and 1081.
        /// </summary>
        public const Int32 EventIdSaleParseError = 5056;
        public const Int32 EventIdSaleStoreError = 5057;
        public const Int32 EventIdStoreViewError = 5058;
        public const Int32 EventIdPurgeInformation = 1067;
        public const Int32 EventIdSystemClockChanged = 1068;
        public const Int32 EventIdParameterChanged = 1069;
        public const Int32 EventIdPurgeFailed = 5059;
        public const Int32 EventIdPurgeFinished = 1070;
        public const Int32 EventIdViewPersistenceInfo = 1081;

        /// <summary>
        /// Every Information entry is raised to Warning in the event log, while Error entries stay
        /// at Error. PurgeFinished needs two arguments (deleted count, cutoff time), and the
        /// codeless messages take none.
        /// </summary>
        internal static readonly LogDescriptor[] Table = 
        {
            new LogDescriptor(SaleParseError, "Error trying to parse view xml to sale object. Error: {0}", LogType.Error, eventLogLevel: EventLogLevel.Error, eventLogCode: EventIdSaleParseError), 
            new LogDescriptor(SaleStoreError, "Error trying to store a sale object. Error: {0}", LogType.Error, eventLogLevel: EventLogLevel.Error, eventLogCode: EventIdSaleStoreError), 
            new LogDescriptor(StoreViewError, "Error trying to store a view object. Error: {0}", LogType.Error, eventLogLevel: EventLogLevel.Error, eventLogCode: EventIdStoreViewError),
            new LogDescriptor(PurgeInformation, "Views will be purged every day at {0}.", LogType.Information, eventLogLevel:EventLogLevel.Warning, eventLogCode:EventIdPurgeInformation),
            new LogDescriptor(SystemClockChanged, "System clock changed, recreating scheduler for views purge.", LogType.Information, eventLogLevel: EventLogLevel.Warning, eventLogCode: EventIdSystemClockChanged),
            new LogDescriptor(ParameterChanged, "'TimeToExecutePurge' parameter changed, recreating scheduler for views purge.", LogType.Information, eventLogLevel: EventLogLevel.Warning, eventLogCode: EventIdParameterChanged),
            new LogDescriptor(PurgeFailed, "Failed to delete old views. Error: {0}", LogType.Error, eventLogLevel: EventLogLevel.Error, eventLogCode: EventIdPurgeFailed),
            new LogDescriptor(PurgeFinished, "Deleted {0} view(s) older than {1}.", LogType.Information, eventLogLevel: EventLogLevel.Warning, eventLogCode: EventIdPurgeFinished),
            new LogDescriptor(ViewPersistenceInfo, "The persistence of NP6 sales views is {0}.", LogType.Information, eventLogLevel: EventLogLevel.Warning, eventLogCode: EventIdViewPersistenceInfo)
        };
    }
}
