/*
 * Pairs each plugin log id with its format text and severity; the plugin returns this table as
 * LogTable and writes Started when it starts.
 */
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.CustomerPreferenceBarcode
{
	#region Log descriptors
	internal static class Logs
	{
		/// <summary>
		/// Plugin started: {0}
		/// </summary>
		internal const int Started = 1;

		internal static readonly LogDescriptor[] Table = new LogDescriptor[]
		{
			new LogDescriptor(Started, "Plugin started: {0}", LogType.Info),
		};
	}

	#endregion
}
