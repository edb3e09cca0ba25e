/*
 * Log table the plugin returns as LogTable. It maps NoValidServerFound to the error-level message
 * that WebBrowserForm writes after repeated failed server lookups.
 */
using System.Collections.Generic;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.WebBrowser
{
    public static class WebBrowserLogs
    {
        public const int NoValidServerFound = 1;

        public static readonly IEnumerable<LogDescriptor> Table = new[]
        {
            new LogDescriptor(NoValidServerFound,
                "No valid server was found after 3 attemps. Please check network connectivity.",
                LogType.Error)
        };
    }
}
