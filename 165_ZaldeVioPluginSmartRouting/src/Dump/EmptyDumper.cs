/*
 * Ignores both calls; the shared Instance can be passed wherever an IDumper is required but
 * nothing should be recorded.
 */
namespace ZaldeVio.Plugin.SmartRouting.Dump
{
    public class EmptyDumper : IDumper
    {
        public static readonly IDumper Instance = new EmptyDumper();

        public void StartEvent(string orderKey, int subOrderId, string eventType, object input)
        {
        }

        public void EndEvent(string orderKey, int subOrderId, object output, string log)
        {
        }
    }
}
