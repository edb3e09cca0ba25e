/*
 * Disposable counter backend that takes the counter and instance names on every call, whereas
 * IPerfCounterInstance carries those names as properties.
 */
namespace ZaldeVio.Framework.PerfCounters.Internals
{
    using System;

    public interface IPerfCounterWrapper : IDisposable
    {
        void IncrementBy(long value, string counterName, string instanceName);

        void SetAvg(long totalTime, long samples, string counterName, string instanceName);

        void SetRaw(long value, string counterName, string instanceName);
    }
}
