using System;

namespace ZaldeVio.Framework.PerfCounters.Internals
{
    [Serializable]
    public class AvgCounterInstance : CounterInstance, IPerfCounterAvgInstance
    {
        public AvgCounterInstance(string name, string counterName)
            : base(name, counterName)
        {
        }

        public void SetAvg(long totalTime, int samples)
        {
            // Sets the total and adds samples to the base counter; errors are only traced.
            PerfCounterWrapperSelector.PerformanceCounter.SetAvg(totalTime, samples, CounterName, Name);
        }
    }
}
