namespace ZaldeVio.Plugin.Printer.Utility
{
    using System.Collections.Generic;

    using ZaldeVio.Framework.Logging;

    /// <summary>
    /// The log definition.
    /// </summary>
    public static class Logs
    {
        /// <summary>
        /// The failed to get the default encoding.
        /// </summary>
        public const int GetDefaultEncodingFailed = 1;

        /// <summary>
        /// Gets the log message table.
        /// </summary>
        /// <returns>
        /// the table of log descriptors
        /// </returns>
        public static IEnumerable<LogDescriptor> GetTable()
        {
            // Message 1 is a warning whose {0} takes the exception text.
            return new[]
                       {
                           new LogDescriptor(
                               GetDefaultEncodingFailed,
                               "It was not possible to read the DefaultEncoding parameter. The UTF8 encoding will be used instead. Exception: {0}.",
                               LogType.Warning)
                       };
        }
    }
}
