/*
 * Defines the plugin's log messages. Each local id in Table pairs with a format text, a
 * destination, an event-log id and a severity, and LogTable passes the table to the base class.
 * Callers supply arguments matching each message's placeholders.
 */
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.OperatorStatistics.Util
{
	public static class Logs
	{
		/// <summary>
		/// Local ids passed to Logger.Write; each has a matching entry in Table.
		/// </summary>
		public const int StatisticsChangeError = 1;
		public const int PurgeInformation = 2;
		public const int PurgeSuccess = 3;
		public const int PurgeFailed = 4;
		public const int SystemClockChanged = 5;

		/// <summary>
		/// Event-log ids paired with the local ids above in Table's entries.
		/// </summary>
		public const int EventIdStatisticsChangeError = 5064;
		public const int EventIdPurgeInformation = 1078;
		public const int EventIdPurgeSuccess = 1079;
		public const int EventIdPurgeFailed = 5065;
		public const int EventIdSystemClockChanged = 1080;

		/// <summary>
		/// PurgeSuccess expects the deleted count and then the cutoff date, in the order
		/// DeleteOlderStatistics passes them.
		/// </summary>
		public static readonly LogDescriptor[] Table = {
			new LogDescriptor (StatisticsChangeError, "Error on updating operator statistics. Error: {0}", LogType.FileAndEventLog, EventIdStatisticsChangeError, EventLogLevel.Error, string.Empty, string.Empty),
			new LogDescriptor (PurgeInformation, "Operator statistics will be purged each {0} day(s).", LogType.CustomEventLog, EventIdPurgeInformation, EventLogLevel.Information, string.Empty, string.Empty),
			new LogDescriptor (PurgeSuccess, "Deleted {0} operator statistics older than {1}.", LogType.CustomEventLog, EventIdPurgeSuccess, EventLogLevel.Information, string.Empty, string.Empty),
			new LogDescriptor (PurgeFailed, "Failed to delete old operator statistics. Error: {0}", LogType.FileAndEventLog, EventIdPurgeFailed, EventLogLevel.Error, string.Empty, string.Empty),
			new LogDescriptor (SystemClockChanged, "System clock changed, recreating scheduler for operator statistics purge.", LogType.CustomEventLog, EventIdSystemClockChanged, EventLogLevel.Information, string.Empty, string.Empty),
		};
	}
}
