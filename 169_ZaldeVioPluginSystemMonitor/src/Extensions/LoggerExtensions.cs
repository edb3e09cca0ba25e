using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.SystemMonitor.Extensions
{
    /// <summary>
    /// The plugin's log entries (its LogTable) and the warning forms the evaluators write them with.
    /// Each ID is the index of its entry in Table.
    /// </summary>
    public static class LoggerExtensions
    {
        private const int PluginCpuUsageWarning = 0;
        private const int PluginCpuUsageCritical = 1;
        private const int PluginMemoryWarningThreshold = 2;
        private const int PluginMemoryCriticalThreshold = 3;
        private const int ProcessMemoryWarningThreshold = 4;
        private const int ProcessMemoryCriticalThreshold = 5;

        public static readonly LogDescriptor[] Table =
        {
            new LogDescriptor(PluginCpuUsageWarning, "Plugin {0} on node {1} is using more than the warning threshold of {2}% of CPU time.", LogType.Warning),
            new LogDescriptor(PluginCpuUsageCritical, "Plugin {0} on node {1} used more than the critical threshold of {2}% of CPU time for {3} seconds.", LogType.Warning),
            new LogDescriptor(PluginMemoryWarningThreshold, "Plugin {0} on node {1} reached the warning threshold for memory usage: {2} megabytes.", LogType.Warning),
            new LogDescriptor(PluginMemoryCriticalThreshold, "Plugin {0} on node {1} reached the critical threshold for memory usage: {2} megabytes.", LogType.Warning),
            new LogDescriptor(ProcessMemoryWarningThreshold, "Process {0}, running {1}, reached the warning threshold for memory usage: {2} megabytes.", LogType.Warning),
            new LogDescriptor(ProcessMemoryCriticalThreshold, "Process {0}, running {1}, reached the critical threshold for memory usage: {2} megabytes.", LogType.Warning)
        };

        public static void WarnPluginCpuUsageWarning(this ILogger logger, string name, string node, int threshold)
            => logger.Write(PluginCpuUsageWarning, new object[] { name, node, threshold });

        public static void WarnPluginCpuUsageCritical(this ILogger logger, string name, string node, int threshold, int seconds)
            => logger.Write(PluginCpuUsageCritical, new object[] { name, node, threshold, seconds });

        public static void WarnPluginMemoryWarningThreshold(this ILogger logger, string name, string node, long megabytes)
            => logger.Write(PluginMemoryWarningThreshold, new object[] { name, node, megabytes });

        public static void WarnPluginMemoryCriticalThreshold(this ILogger logger, string name, string node, long megabytes)
            => logger.Write(PluginMemoryCriticalThreshold, new object[] { name, node, megabytes });

        public static void WarnProcessMemoryWarningThreshold(this ILogger logger, string name, string running, long megabytes)
            => logger.Write(ProcessMemoryWarningThreshold, new object[] { name, running, megabytes });

        public static void WarnProcessMemoryCriticalThreshold(this ILogger logger, string name, string running, long megabytes)
            => logger.Write(ProcessMemoryCriticalThreshold, new object[] { name, running, megabytes });
    }
}
