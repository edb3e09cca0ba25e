/*
 * Format text for the debug entry written after a successful request. Its placeholders take, in
 * order, the node, queue type, method, prefix, port, payload JSON and result.
 */
using ZaldeVio.Plugin.BusinessComponents.Helpers;

namespace ZaldeVio.Plugin.BusinessComponents
{
    public static class DebugLogs
    {
        public const string RequestExecutedSuccessfully = "Node: {0}. Request for Queue Element '{1}' executed successfully." +
                                                          " Method: [{2}]. Server Prefix: [{3}]. Server Port: [{4}] Parameters: [{5}]." +
                                                          " BC Result: [{6}].";
    }
}
