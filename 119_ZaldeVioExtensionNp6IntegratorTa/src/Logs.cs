/*
 * Lists the log entries this extension defines, pairing each numeric id with its format text and
 * level; Logger.Write calls pass the id plus the format arguments.
 */
using System.Collections.Generic;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Extension.Np6Integrator.TableLocatorRouting
{
    internal static class Logs
    {
        public const int MissingParametersInSendRefreshOrder = 33;

        public static IEnumerable<LogDescriptor> GetTable()
        {
            return new[]
            {
                new LogDescriptor(MissingParametersInSendRefreshOrder, "Missing info in SendRefreshOrder OrderKey:{0} StoreArea:{1}", LogType.Information)
            };
        }
    }

}
