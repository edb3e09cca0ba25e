using ZaldeVio.Framework.Microkernel.ZaldeVioDiagnostics;

namespace ZaldeVio.PostInstall
{
    /// <summary>
    /// Post-install step: creates the ZaldeVio performance counter category with the counters of
    /// the microkernel and of the plugins in the plugins folder (the first argument, else
    /// "plugins" under the current folder). Without administrator rights it does nothing.
    /// </summary>
    public static class Program
    {
        private const string DefaultPluginsFolder = "plugins";

        public static void Main(string[] args)
        {
            PerfCountersCreator.CreatePerformanceCounters(args.Length > 0 ? args[0] : DefaultPluginsFolder);
        }
    }
}
