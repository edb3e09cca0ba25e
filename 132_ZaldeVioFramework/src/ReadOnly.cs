/*
 * Holds fixed names for the default performance counter category, its help text and the plugins
 * folder.
 */
namespace ZaldeVio.Framework {
    public static class ReadOnly {
        public static readonly string DefaultPerformanceCounterCategory = "NP61 Sharp";
        public static readonly string DefaultPerformanceCounterCategoryHelp = "NP61 Sharp Performance Counters";
        public static readonly string DefaultPluginsFolder = "Plugins";
	}
}
