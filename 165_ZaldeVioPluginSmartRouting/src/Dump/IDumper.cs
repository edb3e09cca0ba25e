/*
 * Brackets a sub-order event: StartEvent opens it with optional input, and EndEvent closes it with
 * optional output and a log.
 */
using ZaldeVio.Extension.SmartRouting.DumpUi;

namespace ZaldeVio.Plugin.SmartRouting.Dump
{
    public interface IDumper
    {
        void StartEvent(string orderKey, int subOrderId, string eventType, object input = null);
        void EndEvent(string orderKey, int subOrderId, object output = null, string log = null);
    }
}
