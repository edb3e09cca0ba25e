namespace ZaldeVio.Framework.Logging
{
    /// <summary>
    /// Lets callers pass a log entry's arguments one by one: Logger.Write(id, a, b).
    /// </summary>
    public static class LoggerExtensions
    {
        public static void Write(this ILogger logger, int logId, params object[] args)
        {
            logger.Write(logId, args);
        }
    }
}
