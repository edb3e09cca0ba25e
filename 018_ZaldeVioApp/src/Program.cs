/*
 * Chooses the process's role from its arguments: a restart flag runs the restarter, a "-PID="
 * argument runs the plugin host, and otherwise the microkernel runs, writing a crash dump and
 * returning 2 if it throws.
 */
using ZaldeVio.Framework.Microkernel;
using ZaldeVio.Framework.Microkernel.Processes;
using System;
using System.Linq;

namespace ZaldeVio.App {
    class Program
    {
        [System.LoaderOptimization(LoaderOptimization.MultiDomain)]
        static int Main(string[] args)
        {
            // Checked first and case-insensitively, so arguments holding both flags run the
            // restarter; the "-PID=" check below is case-sensitive.
            if (args.Any(arg
                            => arg.StartsWith("-Restart",
                                              StringComparison.InvariantCultureIgnoreCase)))
            {
                // Starts the application's restarter command.
                return new RestarterProcess().Run(args);
            }
            if (args.Any(g => g.StartsWith("-PID=")))
            {
                // starts the plugin host process.
                new ZaldeVioPluginHost().StartPluginHost(args);
                return 0;
            }
            try
            {
                return ZaldeVioMicrokernel.CreateNew().Run(args);
            }
            catch (Exception ex)
            {
                // Only microkernel exceptions are caught; restarter and plugin host failures are
                // not.
                CrashDumpHelper.CreateAndWriteDumpFile(ex);
                return 2;
            }
        }
    }
}
