namespace ZaldeVio.Framework.Logging
{
    /// <summary>
    /// The level-named forms callers use: Logger.Info(id, a, b). The entry's level is the one in the LogTable.
    /// </summary>
    public static class LoggerSeverityExtensions
    {
        public static void Info(this ILogger logger, int logId, params object[] args) => logger.Write(logId, args);

        public static void Debug(this ILogger logger, int logId, params object[] args) => logger.Write(logId, args);

        public static void Warning(this ILogger logger, int logId, params object[] args) => logger.Write(logId, args);

        public static void Error(this ILogger logger, int logId, params object[] args) => logger.Write(logId, args);
    }
}
