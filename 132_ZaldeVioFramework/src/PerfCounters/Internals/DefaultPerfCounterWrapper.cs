/*
 * Writes Windows performance counters in one category through System.Diagnostics, creating a
 * writable PerformanceCounter the first time a counter/instance pair is written and reusing it
 * afterwards from a concurrent cache. Counter instance classes reach it through
 * PerfCounterWrapperSelector and call IncrementBy, SetRaw or SetAvg. Each write catches any
 * exception and only writes a trace line, so a missing category or counter never reaches the
 * caller. Disposal releases every cached counter.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;

namespace ZaldeVio.Framework.PerfCounters.Internals
{
    [Serializable]
    public class DefaultPerfCounterWrapper : IPerfCounterWrapper, IDisposable
    {
        private readonly string _categoryName;
        private bool _disposed;

        /// <summary>
        /// Keyed by counter name, a slash and instance name, e.g. "Hits/web1"; GetOrAdd lets
        /// concurrent writers share one cached counter per key.
        /// </summary>
        private readonly ConcurrentDictionary<string, PerformanceCounter> _counters = new ConcurrentDictionary<string, PerformanceCounter>();

        public DefaultPerfCounterWrapper(string categoryName = null)
        {
            // A null category falls back to the framework default.
            _categoryName = categoryName ?? ReadOnly.DefaultPerformanceCounterCategory;
        }

        ~DefaultPerfCounterWrapper()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Returns early only when the finalizer runs after an earlier Dispose; an explicit
            // Dispose call walks the cache again.
            if (_disposed && !disposing)
                return;

            if (_counters == null)
                return;

            foreach (var counter in _counters.Values)
                counter.Dispose();

            _disposed = true;
        }

        public void IncrementBy(long value, string counterName, string instanceName)
        {
            try
            {
                var counterKey = counterName + "/" + instanceName;
                // The final false argument opens the counter as writable; any error creating or
                // writing it lands in the catch below.
                _counters.GetOrAdd(counterKey, _ => new PerformanceCounter(_categoryName, counterName, instanceName, false)).IncrementBy(value);
            }
            catch
            {
                Trace.WriteLine(string.Format("Ignored error while writing performance counter {0}.", counterName));
            }
        }

        public void SetRaw(long value, string counterName, string instanceName)
        {
            try
            {
                var counterKey = counterName + "/" + instanceName;
                // Overwrites the counter's value instead of adding to it.
                _counters.GetOrAdd(counterKey, _ => new PerformanceCounter(_categoryName, counterName, instanceName, false)).RawValue = value;
            }
            catch
            {
                Trace.WriteLine(string.Format("Ignored error while writing performance counter {0}.", counterName));
            }
        }

        public void SetAvg(long totalTime, long samples, string counterName, string instanceName)
        {
            try
            {
                var counterKey = counterName + "/" + instanceName;
                // The base counter appends "base" to the counter name: "Latency"/"web1" uses counter
                // "Latencybase" and instance "web1".
                var counterBaseKey = counterName + "base/" + instanceName;

                var counter     = _counters.GetOrAdd(counterKey,     _ => new PerformanceCounter(_categoryName, counterName,            instanceName,         false));
                var counterBase = _counters.GetOrAdd(counterBaseKey, _ => new PerformanceCounter(_categoryName, counterName + "base", instanceName, false));
                // The numerator adds the total, while the base adds to its sample
                // count.
                counter.IncrementBy(totalTime);
                counterBase.IncrementBy(samples);
            }
            catch
            {
                Trace.WriteLine(string.Format("Ignored error while writing performance counter {0}.", counterName));
            }
        }
    }
}
