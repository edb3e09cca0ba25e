using System;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.OrdersDb
{
    public static class Logs
    {
        /// <summary>
        /// Each descriptor's first argument is the id that Log.Write receives, and the fourth is
        /// the event id.
        /// </summary>
        public static readonly LogDescriptor[] Table = new[]
        {
            // ReSharper disable SpecifyACultureInStringConversionExplicitly
            new LogDescriptor(
                StoreViewError, "Error trying to store view XML as a new sale object. Error: {0}",
                LogType.Error, EventIdStoreViewError, EventLogLevel.Error, String.Empty, String.Empty
            ),
            new LogDescriptor(
                PurgeInformation, "Sales will be purged every day at {0}.",
                LogType.Information, EventIdPurgeInformation, EventLogLevel.Information, String.Empty, String.Empty
            ),
            new LogDescriptor(
                SystemClockChanged, "System clock changed, recreating scheduler for sales purge.",
                LogType.Information, EventIdSystemClockChanged, EventLogLevel.Information, String.Empty, String.Empty
            ),
            new LogDescriptor(
                ParameterChanged, "'TimeToExecutePurge' parameter changed, recreating scheduler for sales purge.",
                LogType.Information, EventIdParameterChanged, EventLogLevel.Information, String.Empty, String.Empty
            ),
            new LogDescriptor(
                PurgeFailed, "Failed to delete old sales. Error: {0}",
                LogType.Error, EventIdPurgeFailed, EventLogLevel.Error, String.Empty, String.Empty
            ),
            new LogDescriptor(
                PurgeFinished, "Deleted {0} sale(s) older than {1}.",
                LogType.Information, EventIdPurgeFinished, EventLogLevel.Information, String.Empty, String.Empty
            ),
            // ReSharper restore SpecifyACultureInStringConversionExplicitly
        };

        /// <summary>
        /// The ids of the descriptors in Table. A value with no descriptor leaves Log.Write with
        /// nothing to look up.
        /// </summary>
        public const int StoreViewError = 1;
        public const int PurgeInformation = 2;
        public const int SystemClockChanged = 3;
        public const int ParameterChanged = 4;
        public const int PurgeFailed = 5;
        public const int PurgeFinished = 6;

        /// <summary>
        /// The event ids of the descriptors in Table.
        /// </summary>
        public const int EventIdStoreViewError = 5054;
        public const int EventIdPurgeInformation = 1063;
        public const int EventIdSystemClockChanged = 1064;
        public const int EventIdParameterChanged = 1065;
        public const int EventIdPurgeFailed = 5055;
        public const int EventIdPurgeFinished = 1066;
    }
}
