/*
 * Counter instance whose Register stores the current Stopwatch tick count as the counter's raw
 * value through the selected wrapper, replacing whatever value it held before.
 */
using System;
using System.Diagnostics;

namespace ZaldeVio.Framework.PerfCounters.Internals
{
    [Serializable]
    public class ElapsedTimeCounterInstance : CounterInstance, IPerfCounterElapsedTimeInstance
    {
        public ElapsedTimeCounterInstance(string instanceName, string counterName)
            : base(instanceName, counterName)
        {
        }

        public void Register()
        {
            PerfCounterWrapperSelector.PerformanceCounter.SetRaw(Stopwatch.GetTimestamp(), CounterName, Name);
        }
    }
}
