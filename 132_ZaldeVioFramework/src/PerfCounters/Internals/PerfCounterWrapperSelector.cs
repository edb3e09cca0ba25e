/*
 * Keeps one shared counter wrapper. The static initializer calls GetWrapper once at type
 * initialization, so PerformanceCounter starts as a DefaultPerfCounterWrapper built with null. The
 * field can be reassigned.
 */
namespace ZaldeVio.Framework.PerfCounters.Internals
{
    public static class PerfCounterWrapperSelector
    {
        private static DefaultPerfCounterWrapper _wrapper = null;

        private static IPerfCounterWrapper GetWrapper()
        {
            return _wrapper ?? (_wrapper = new DefaultPerfCounterWrapper(null));
        }

        public static IPerfCounterWrapper PerformanceCounter = GetWrapper();
    }
}
