/*
 * Defines the plugin's log entries: each integer constant is the id of one LogDescriptor in Table,
 * whose placeholders are filled from the arguments passed with that id to Logger.Write.
 */
using System;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.ProductOutage
{
    public static class Logs
    {
        public const int StartFileWatch = 0;
        public const int StopFileWatch = 1;
        public const int ParsingFile = 2;

        public static readonly LogDescriptor[] Table = new[]
        {
            new LogDescriptor(StartFileWatch, "Start file watch {0} using {1} as filter.", LogType.Informational),
            new LogDescriptor(StopFileWatch, "Stop file watch {0} using {1} as filter.", LogType.Informational),
            new LogDescriptor(ParsingFile, "During the file parse {0}", LogType.Exception),
        };
    }
}
