/*
 * Counter instance set to an average from a total and a sample count.
 */
namespace ZaldeVio.Framework.PerfCounters
{
    public interface IPerfCounterAvgInstance : IPerfCounterInstance
    {
        void SetAvg(long totalValue, int samples);
    }
}
