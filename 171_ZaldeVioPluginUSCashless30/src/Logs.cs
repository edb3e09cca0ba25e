/*
 * Defines numeric log ids and a table that gives each id a severity. Every entry uses the format
 * "{0}", so the first argument is written unchanged.
 */
#pragma warning disable 1591

namespace ZaldeVio.Plugin.US.Cashless30
{
    using ZaldeVio.Framework.Logging;

    internal static class Logs
    {
        internal const int Info = 1;
        internal const int Warn = 2;
        internal const int Error = 3;
        internal const int Fatal = 4;

        internal static readonly LogDescriptor[] Table = new LogDescriptor[]
        {
            new LogDescriptor(Info,  @"{0}", LogType.Info),
            new LogDescriptor(Warn,  @"{0}", LogType.Warning),
            new LogDescriptor(Error, @"{0}", LogType.Error),
            new LogDescriptor(Fatal, @"{0}", LogType.Critical),
        };
    }
}
