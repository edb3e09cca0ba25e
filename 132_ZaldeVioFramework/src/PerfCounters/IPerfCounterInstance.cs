/*
 * Base counter contract: an instance name and its counter name.
 */
namespace ZaldeVio.Framework.PerfCounters
{
    public interface IPerfCounterInstance
    {
        string Name { get; }

        string CounterName { get; }
    }
}
