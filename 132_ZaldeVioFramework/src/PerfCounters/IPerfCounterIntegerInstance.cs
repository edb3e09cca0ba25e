/*
 * Counter instance incremented by a long amount.
 */
namespace ZaldeVio.Framework.PerfCounters
{
    public interface IPerfCounterIntegerInstance : IPerfCounterInstance
    {
        void IncrementBy(long value);
    }
}
