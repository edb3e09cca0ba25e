/*
 * Gives the whole-number percentage of total CPU time used in a period, for example (250 - 200) *
 * 100 / 1000 = 5.
 */
namespace ZaldeVio.Plugin.SystemMonitor.ActiveMonitoring.Evaluators
{
    public static class CpuTimeCalculator
    {
        public static long CalculatePeriodPercentage(long totalCpuTime, long previousUsedTime, long currentUsedTime)
        {
            return (currentUsedTime - previousUsedTime) * 100 / totalCpuTime;
        }
    }
}
