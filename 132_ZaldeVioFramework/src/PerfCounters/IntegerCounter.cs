/*
 * Defines a 64-bit item-count counter with no base counter and the NumberOfItems64 type. Each
 * named instance is created as an IntegerCounterInstance the first time Get asks for it.
 */
using System;
using System.Diagnostics;

using ZaldeVio.Framework.PerfCounters.Internals;

namespace ZaldeVio.Framework.PerfCounters
{
    [Serializable]
    public class IntegerCounter : PerfCounter<IPerfCounterIntegerInstance>
    {
        public IntegerCounter(string counterName, string help)
            : base(counterName, false, help)
        {
        }

        protected override IPerfCounterIntegerInstance CreateCounterInstance(string instanceName)
        {
            return new IntegerCounterInstance(instanceName, Name);
        }

        public override PerformanceCounterType CounterType => PerformanceCounterType.NumberOfItems64;
    }
}
