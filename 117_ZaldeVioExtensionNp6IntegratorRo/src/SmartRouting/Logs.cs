/*
 * Defines the numeric ids of the smart routing log entries, and GetTable pairs each id with its
 * message template and error level; the {0} and {1} slots are filled from the arguments passed
 * when the entry is written.
 */
using System.Collections.Generic;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Extension.Np6Integrator.Routing.SmartRouting
{
    internal static class Logs
    {
        public const int MissingParametersInSendRefreshOrder = 33;
        public const int SmartRoutingAreaQueueNotFound = 35;

        public static IEnumerable<LogDescriptor> GetTable()
        {
            return new[]
            {
                new LogDescriptor(MissingParametersInSendRefreshOrder, "Missing info in SendRefreshOrder OrderKey:{0} StoreArea:{1}", LogType.Error),
                new LogDescriptor(SmartRoutingAreaQueueNotFound, "It was not found any queue with the node Type defined as 'SmartRoutingArea'.",LogType.Error)
            };
        }
    }
}
