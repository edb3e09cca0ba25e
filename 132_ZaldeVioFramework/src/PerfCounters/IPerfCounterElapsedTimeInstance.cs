/*
 * Counter instance with a parameterless Register call.
 */
namespace ZaldeVio.Framework.PerfCounters
{
    public interface IPerfCounterElapsedTimeInstance : IPerfCounterInstance
    {
        void Register();
    }
}
