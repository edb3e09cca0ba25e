/*
 * Defines an average-timer counter. It passes hasBase true because AverageTimer32 counters are
 * computed against a base counter. Each named instance is created as an AvgCounterInstance the
 * first time Get asks for it.
 */
using System;
using System.Diagnostics;

using ZaldeVio.Framework.PerfCounters.Internals;

namespace ZaldeVio.Framework.PerfCounters
{
    [Serializable]
    public class AvgTimer : PerfCounter<IPerfCounterAvgInstance>
    {
        public AvgTimer(string counterName, string help)
            : base(counterName, true, help)
        {
        }

        protected override IPerfCounterAvgInstance CreateCounterInstance(string instanceName)
        {
            return new AvgCounterInstance(instanceName, Name);
        }

        public override PerformanceCounterType CounterType => PerformanceCounterType.AverageTimer32;
    }
}
