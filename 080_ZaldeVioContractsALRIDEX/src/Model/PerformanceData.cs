/*
 * Pairs a command string with a numeric performance command ID, both set in the constructor and
 * publicly settable.
 */
namespace ZaldeVio.Contracts.ALRIDEX.Model
{
    public class PerformanceData
    {
        public string Command { get; set; }
        public long PerformanceCommandId { get; set; }
        
        public PerformanceData(string command, long performanceCommandId)
        {
            Command = command;
            PerformanceCommandId = performanceCommandId;
        }
    }
}
