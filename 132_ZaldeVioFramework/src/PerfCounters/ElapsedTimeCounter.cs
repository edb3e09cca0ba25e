/*
 * Defines an elapsed-time counter with no base counter and the ElapsedTime counter type. Each
 * named instance is created as an ElapsedTimeCounterInstance the first time Get asks for it.
 */
using System;
using System.Diagnostics;

using ZaldeVio.Framework.PerfCounters.Internals;

namespace ZaldeVio.Framework.PerfCounters
{
    [Serializable]
    public class ElapsedTimeCounter : PerfCounter<IPerfCounterElapsedTimeInstance>
    {
        public ElapsedTimeCounter(string name, string help)
            : base(name, false, help)
        {
        }

        protected override IPerfCounterElapsedTimeInstance CreateCounterInstance(string instanceName)
        {
            return new ElapsedTimeCounterInstance(instanceName, Name);
        }

        public override PerformanceCounterType CounterType => PerformanceCounterType.ElapsedTime;
    }
}
