/*
 * Declares the counters the microkernel itself reports: application restarts, and the elapsed time
 * of microkernel start and of each plugin phase (create, load, resolve, prepare and start).
 * PerfCountersCreator adds these to the plugins' counters when it registers the category. Each
 * counter uses the same text for its name and its help.
 */
using ZaldeVio.Framework.PerfCounters;

namespace ZaldeVio.Framework.Microkernel.ZaldeVioDiagnostics
{
	public class MicrokernelPerfCountersHolder : PerfCounterHolder
	{
		public readonly IntegerCounter ApplicationRestarts = new IntegerCounter("Application Restarts", "Application Restarts");

		public readonly ElapsedTimeCounter MicrokernelElapsedTime = new ElapsedTimeCounter("Microkernel Start Elapsed Time", "Microkernel Start Elapsed Time"); 

		public readonly ElapsedTimeCounter PluginCreateElapsedTime = new ElapsedTimeCounter("Plugin Create Elapsed Time", "Plugin Create Elapsed Time");
		public readonly ElapsedTimeCounter PluginLoadElapsedTime = new ElapsedTimeCounter("Plugin Load Elapsed Time", "Plugin Load Elapsed Time");
		public readonly ElapsedTimeCounter PluginResolveElapsedTime = new ElapsedTimeCounter("Plugin Resolve Elapsed Time", "Plugin Resolve Elapsed Time");
		public readonly ElapsedTimeCounter PluginPrepareElapsedTime = new ElapsedTimeCounter("Plugin Prepare Elapsed Time", "Plugin Prepare Elapsed Time");
		public readonly ElapsedTimeCounter PluginStartElapsedTime = new ElapsedTimeCounter("Plugin Start Elapsed Time", "Plugin Start Elapsed Time");
	}
}
