using System;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.OrdersDb
{
    public static class Logs
    {
        /// <summary>
        /// Each descriptor's first argument is the id that Log.Write receives, and the fourth is
        /// the event id. Both must stay equal to the matching constants below.
        /// </summary>
        public static readonly LogDescriptor[] Table = new[]
        {
            // ReSharper disable SpecifyACultureInStringConversionExplicitly
            new LogDescriptor(
                1, "Error trying to store view XML as a new sale object. Error: {0}",
                LogType.Error, 5054, EventLogLevel.Error, String.Empty, String.Empty
            ),
            new LogDescriptor(
                2, "Sales will be purged every day at {0}.",
                LogType.Information, 1063, EventLogLevel.Information, String.Empty, String.Empty
            ),
            new LogDescriptor(
                3, "System clock changed, recreating scheduler for sales purge.",
                LogType.Information, 1064, EventLogLevel.Information, String.Empty, String.Empty
            ),
            new LogDescriptor(
                4, "'TimeToExecutePurge' parameter changed, recreating scheduler for sales purge.",
                LogType.Information, 1065, EventLogLevel.Information, String.Empty, String.Empty
            ),
            new LogDescriptor(
                5, "Failed to delete old sales. Error: {0}",
                LogType.Error, 5055, EventLogLevel.Error, String.Empty, String.Empty
            ),
            new LogDescriptor(
                6, "Deleted {0} sale(s) older than {1}.",
                LogType.Information, 1066, EventLogLevel.Information, String.Empty, String.Empty
            ),
            // ReSharper restore SpecifyACultureInStringConversionExplicitly
        };

        /// <summary>
        /// These ids must match the first argument of a descriptor in Table. A value with no
        /// descriptor leaves Log.Write with nothing to look up.
        /// </summary>
        public const int StoreViewError = 1;
        public const int PurgeInformation = 2;
        public const int SystemClockChanged = 3;
        public const int ParameterChanged = 4;
        public const int PurgeFailed = 5;
        public const int PurgeFinished = 6;

        /// <summary>
        /// These mirror the event ids in Table. A change on either side has to be made on both.
        /// </summary>
        public const int EventIdStoreViewError = 5054;
        public const int EventIdPurgeInformation = 1063;
        public const int EventIdSystemClockChanged = 1064;
        public const int EventIdParameterChanged = 1065;
        public const int EventIdPurgeFailed = 5055;
        public const int EventIdPurgeFinished = 1066;
    }
}
