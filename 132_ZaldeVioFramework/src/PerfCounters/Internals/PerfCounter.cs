/*
 * The non-generic base holds a counter's name, help text, whether it needs a base counter, and its
 * counter type. Code can therefore list counters without knowing their instance types. The generic
 * layer caches one instance object per instance name and builds each one through the subclass's
 * CreateCounterInstance.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;

namespace ZaldeVio.Framework.PerfCounters.Internals
{
    [Serializable]
    public abstract class PerfCounter
    {
        public string Name
        {
            get;
            private set;
        }

        public bool HasBase
        {
            get;
            private set;
        }

        public string Help
        {
            get;
            private set;
        }

        public abstract PerformanceCounterType CounterType { get; }

        protected PerfCounter(string name, bool hasBase, string help)
        {
            Name = name;
            HasBase = hasBase;
            Help = help;
        }
    }

    [Serializable]
    public abstract class PerfCounter<T> : PerfCounter
    {
        protected abstract T CreateCounterInstance(string instanceName);

        private readonly ConcurrentDictionary<string, T> _instances = new ConcurrentDictionary<string, T>();

        protected PerfCounter(string name, bool hasBase, string help)
            : base(name, hasBase, help)
        {
        }

        public virtual T Get(string instanceName = null)
        {
            // A null name maps to "_default", so Get() and Get("_default") return the same object.
            // Under concurrent first calls the factory may run more than once, but only one result
            // is stored and returned to every caller.
            return _instances.GetOrAdd(instanceName ?? "_default", CreateCounterInstance);
        }
    }
}
