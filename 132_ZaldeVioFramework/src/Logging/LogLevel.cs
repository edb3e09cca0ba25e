namespace ZaldeVio.Framework.Logging
{
    /// <summary>
    /// The level of a free-text log line: Logger.Write(LogLevel.Error, "text", ...), for lines that have no LogTable entry.
    /// </summary>
    public enum LogLevel
    {
        Information,
        Warning,
        Error
    }

    public static class LogLevelLoggerExtensions
    {
        /// <summary>Writes the parts, joined by blanks, to the debug log with the level in front.</summary>
        public static void Write(this ILogger logger, LogLevel level, params object[] parts)
        {
            logger.WriteDebug(level + ": " + string.Join(" ", parts));
        }
    }
}
