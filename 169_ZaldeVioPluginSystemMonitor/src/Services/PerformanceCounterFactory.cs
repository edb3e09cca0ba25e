using System.ComponentModel.Composition;
using System.Diagnostics;
using ZaldeVio.Plugin.SystemMonitor.Model;
using ZaldeVio.Plugin.SystemMonitor.Model.Domain;

namespace ZaldeVio.Plugin.SystemMonitor.Services
{
    /// <summary>
    /// Creates the system's performance counter when the machine has it, else an empty counter.
    /// </summary>
    [Export(typeof(IPerformanceCounterFactory))]
    public class PerformanceCounterFactory : IPerformanceCounterFactory
    {
        [Import]
        internal IPerformanceCounterActivator Activator { get; set; }

        public IPerformanceCounter CreateNew(string categoryName, string counterName, string instanceName)
        {
            return PerformanceCounterCategory.Exists(categoryName) && PerformanceCounterCategory.CounterExists(counterName, categoryName)
                ? Activator.CreateCounter(categoryName, counterName, instanceName)
                : Activator.CreateEmptyCounter();
        }
    }

    [Export(typeof(IPerformanceCounterActivator))]
    public class PerformanceCounterActivator : IPerformanceCounterActivator
    {
        public IPerformanceCounter CreateCounter(string categoryName, string counterName, string instanceName)
        {
            return new SystemPerformanceCounter(new PerformanceCounter(categoryName, counterName, instanceName, true));
        }

        public IPerformanceCounter CreateEmptyCounter()
        {
            return new SystemPerformanceCounter(null);
        }

        /// <summary>
        /// A system performance counter; without one, every sample is 0.
        /// </summary>
        private class SystemPerformanceCounter : IPerformanceCounter
        {
            private readonly PerformanceCounter _counter;

            public SystemPerformanceCounter(PerformanceCounter counter)
            {
                _counter = counter;
            }

            public float NextValue()
            {
                return _counter?.NextValue() ?? 0f;
            }
        }
    }
}
