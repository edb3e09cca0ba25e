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
            // Adds the total to the counter and the samples to its base; errors are only traced.
            PerfCounterWrapperSelector.PerformanceCounter.SetAvg(totalTime, samples, CounterName, Name);
        }
    }
}
