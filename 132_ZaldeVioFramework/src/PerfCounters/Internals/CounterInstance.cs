/*
 * Pairs an instance name with the name of the counter that owns it. Both are fixed at
 * construction; note that the instance name comes first in the constructor's arguments.
 */
using System;

namespace ZaldeVio.Framework.PerfCounters.Internals
{
    [Serializable]
    public class CounterInstance : IPerfCounterInstance
    {
        private readonly string _counterName;
        private readonly string _name;

        public string Name
        {
            get { return _name; }
        }

        public string CounterName
        {
            get { return _counterName; }
        }

        public CounterInstance(string name, string counterName)
        {
            _counterName = counterName;
            _name = name;
        }
    }
}
