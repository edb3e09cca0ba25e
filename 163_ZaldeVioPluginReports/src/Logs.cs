namespace ZaldeVio.Plugin.Reports
{
	using Framework.Logging;
	using System.Collections.Generic;

	/// <summary>
	/// Represents the plugin log messages
	/// </summary>
	internal static class Logs
	{
		/// <summary>
		/// Represents the processing reports log message identifier
		/// </summary>
		public const int ProcessingReport = 1;

		/// <summary>
		/// Represents the ignoring extension log message identifier
		/// </summary>
		public const int IgnoringExtension = 2;

		/// <summary>
		/// Represents the reports added log message identifier
		/// </summary>
		public const int ReportsAdded = 3;

		/// <summary>
		/// Represents the all extensions were invalid log message identifier
		/// </summary>
		public const int AllExtensionsWereInvalid = 4;

		/// <summary>
		/// Represents the error processing report log message identifier
		/// </summary>
		public const int ErrorProcessingReport = 5;

		/// <summary>
		/// Gets the log table.
		/// </summary>
		/// <returns></returns>
		public static IEnumerable<LogDescriptor> GetTable()
		{
			// Each descriptor pairs an identifier constant with its format; the first placeholder
			// is always the node name, so callers pass the node name before any other argument.
			// The identifiers must stay unique, since Logger.Write selects the message by
			// identifier.
			return new[]
			{
				new LogDescriptor(
					ProcessingReport,
					"Node: {0}. Processing report on method '{1}' on extension '{2}'",
					LogType.Debug),
				new LogDescriptor(
					IgnoringExtension,
					"Node: {0}. Reports extension ignored due incorrect namespace: {1}",
					LogType.Warn),
				new LogDescriptor(
					ReportsAdded,
					"Node: {0}. The following reports were added succesfully: {1}",
					LogType.Debug),
				new LogDescriptor(
					AllExtensionsWereInvalid,
					"Node: {0}. All imported extensions were invalid.",
					LogType.Warn),
				new LogDescriptor(
					ErrorProcessingReport,
					"Node: {0}. An error ocurred trying to process the report: {1}",
					LogType.Error)
			};
		}
	}
}
