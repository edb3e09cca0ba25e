/*
 * Registers the performance counters of the microkernel and of the plugins that are found, all in
 * one shared category, and only when the process runs as administrator. If the category already
 * holds every counter name, it is left as it is. Otherwise it is deleted and created again with
 * the full set, and each counter that has a base gets a paired AverageBase counter.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Principal;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.PerfCounters.Internals;

namespace ZaldeVio.Framework.Microkernel.ZaldeVioDiagnostics
{
	public static class PerfCountersCreator
	{
		public static void CreatePerformanceCounters(string pluginFolder)
		{
			// Without administrator rights the method returns silently and nothing is registered.
			if (!IsAdmin())
				return;

			PluginsFinder pluginsFinder = new PluginsFinder();
			var descriptors = pluginsFinder.FindPlugins(pluginFolder).ToList();

			CreatePerformanceCounters(new EmptyLogger(), descriptors);
		}

		public static void CreatePerformanceCounters(ILogger logger, IEnumerable<PluginDescriptor> descriptors)
		{
			Stopwatch performanceCountersWatch = Stopwatch.StartNew();

			// This overload is public, so it checks administrator rights itself as well.
			if (!IsAdmin())
				return;

			var perfCounters = descriptors
				.SelectMany(descriptor => descriptor.PerfCounters)
				.Concat(new MicrokernelPerfCountersHolder().GetPerfCounters())
				.ToList();

			if (PerformanceCounterCategory.Exists(ReadOnly.DefaultPerformanceCounterCategory))
			{
				if (perfCounters.All(counter => PerformanceCounterCategory.CounterExists(counter.Name, ReadOnly.DefaultPerformanceCounterCategory)))
				{
					logger.WriteDebug($"All performance counters exist (took {performanceCountersWatch.ElapsedMilliseconds}ms to verify)");
					return;
				}

				// A category's counter list is fixed when the category is created, so one missing
				// counter means deleting and rebuilding the whole category.
				PerformanceCounterCategory.Delete(ReadOnly.DefaultPerformanceCounterCategory);				
			}

			logger.WriteDebug("Creating performance counters...");

			var creationDataCollection = new CounterCreationDataCollection();
			var createdCounters = new List<string>();

			foreach (var counter in perfCounters)
			{
				// A name seen before is skipped, so when two sources declare the same name only
				// the first is registered.
				if (createdCounters.Contains(counter.Name))
					continue;

				if (counter.HasBase)
				{
					creationDataCollection.Add(new CounterCreationData(counter.Name, counter.Help, counter.CounterType));
					// A base counter must directly follow the counter it divides, so both are
					// added together; a counter named Hits gets a base named Hitsbase.
					creationDataCollection.Add(new CounterCreationData(counter.Name + "base", counter.Help + " (Base)", PerformanceCounterType.AverageBase));
				}
				else
				{
					creationDataCollection.Add(new CounterCreationData(counter.Name, counter.Help, counter.CounterType));
				}

				createdCounters.Add(counter.Name);
			}

			PerformanceCounterCategory.Create(ReadOnly.DefaultPerformanceCounterCategory, ReadOnly.DefaultPerformanceCounterCategoryHelp, PerformanceCounterCategoryType.MultiInstance, creationDataCollection);

			logger.WriteDebug($"Created performance counters (took {performanceCountersWatch.ElapsedMilliseconds}ms)");
		}

		private static bool IsAdmin()
		{
			WindowsIdentity identity = WindowsIdentity.GetCurrent();
			WindowsPrincipal principal = new WindowsPrincipal(identity);
			return principal.IsInRole(WindowsBuiltInRole.Administrator);
		}
	}
}
