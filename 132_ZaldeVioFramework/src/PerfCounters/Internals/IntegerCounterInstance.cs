/*
 * Counter instance that adds a given amount to its named counter and instance through the wrapper
 * exposed by PerfCounterWrapperSelector; that wrapper handles write errors.
 */
using System;

namespace ZaldeVio.Framework.PerfCounters.Internals
{
    [Serializable]
    public class IntegerCounterInstance : CounterInstance, IPerfCounterIntegerInstance
    {
        public IntegerCounterInstance(string name, string counterName)
            : base(name, counterName)
        {
        }

        public void IncrementBy(long value)
        {
            PerfCounterWrapperSelector.PerformanceCounter.IncrementBy(value, CounterName, Name);
        }
    }
}
