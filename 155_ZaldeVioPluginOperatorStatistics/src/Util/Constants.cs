/*
 * Holds the prefix placed before every new statistic's persistence key.
 */
namespace ZaldeVio.Plugin.OperatorStatistics.Util
{
	internal static class Constants
	{
		public const string PERSISTENCE_PREFIX = "OperatorStatistics";
	}
}
