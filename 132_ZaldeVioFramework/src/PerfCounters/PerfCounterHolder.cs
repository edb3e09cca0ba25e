/*
 * Finds a subclass's counters by reflection: it returns the current values of the instance fields,
 * then the properties, whose declared type is PerfCounter or derives from it. Both public and
 * non-public members are searched. The sequence is lazy, so values are read at enumeration time,
 * and null members are included as nulls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using ZaldeVio.Framework.PerfCounters.Internals;

namespace ZaldeVio.Framework.PerfCounters
{
    [Serializable]
    public abstract class PerfCounterHolder
    {
        public IEnumerable<PerfCounter> GetPerfCounters() 
        {
            return
                GetType()
                .GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(x => typeof(PerfCounter).IsAssignableFrom(x.FieldType))
                .Select(x => (PerfCounter)x.GetValue(this))
                .Concat(
                    GetType()
                        .GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(x => typeof(PerfCounter).IsAssignableFrom(x.PropertyType))
                        .Select(x => (PerfCounter)x.GetValue(this, null))
                );
        }
    }
}
