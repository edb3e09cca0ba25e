namespace ZaldeVio.Console {
	using System;
	using System.Linq;
	using System.Threading.Tasks;

	using ZaldeVio.Framework.Microkernel;
	using ZaldeVio.Framework.Microkernel.Processes;
	using ZaldeVio.Framework.Microkernel.Win32;

	class Program {
		[System.LoaderOptimization(System.LoaderOptimization.MultiDomain)]
		static int Main(string[] args) {
			// The restart check runs before the plugin-host and microkernel paths, so a restart
			// argument wins even when -PID= is also present; matching ignores case only here.
			if (args.Any(arg => arg.StartsWith("-Restart", StringComparison.InvariantCultureIgnoreCase)))
				return new RestarterProcess().Run(args);

			// Check if we need to start a child process with plugin host.
			if (args.Any(k => k.StartsWith("-PID="))) {
				new ZaldeVioPluginHost().StartPluginHost(args);

				return 0;
			}

			try {
				var microkernel = ZaldeVioMicrokernel.CreateNew();

				// The ENTER wait runs on a separate task so Run keeps blocking the main thread;
				// Stop(ExitCodes.Success) then lets Run return.
				microkernel.Started += () => TaskEx.Run(() => {
					Console.WriteLine("Microkernel is running - hit ENTER to stop.");
					Console.ReadLine();

					microkernel.Stop(ExitCodes.Success);
				});

				return microkernel.Run(args);
			} catch (Exception ex) {
				Console.Write(CrashDumpHelper.CreateAndWriteDumpFile(ex));
				Console.WriteLine();
				Console.WriteLine("Hit ENTER to stop.");
				Console.ReadLine();

				// Exit code 2 tells callers the core crashed, distinct from the plugin host's 0.
				return 2;	// Crash.
			}
		}
	}
}
