/*
 * Defines the numeric ids and format texts of this component's error log entries. GetTable pairs
 * each id with its text at Error level, and callers write an entry by its id with arguments in
 * placeholder order.
 */
using System.Collections.Generic;
using ZaldeVio.Framework.Logging;
using static ZaldeVio.Framework.Logging.LogType;

namespace ZaldeVio.Plugin.BusinessComponents
{
    public static class Logs
    {
        public const int ErrorConvertingBusinessObjectResult = 1;
        public const int ErrorProcessingRequest = 2;

        public static IEnumerable<LogDescriptor> GetTable()
        {
            return new[]
            {
                new LogDescriptor(
                    ErrorConvertingBusinessObjectResult,
                    "Node: {0}. There was an error converting the '{1}' helper result. Value: {2}. Type: {3}",
                    Error),
                new LogDescriptor(
                    ErrorProcessingRequest,
                    "Node: {0}. Error processing request for Queue Element '{1}'. Name: [{2}]." +
                    " Server Prefix: [{3}]. Server Port: [{4}] Parameters: [{5}].",
                    Error)
            };
        }
    }
}
