/*
 * Sends all program logging through one Common.Logging logger named NP6P. The level is chosen from
 * a numeric event ID, and the ID is exposed to log4net layouts through a thread-context property.
 * SetLogFilePath can point the root rolling-file appender at a new file at runtime.
 */
using System;

namespace BribeRix.Hydra.NewPOS6Publisher
{
    public static class LoggerUtil
    {
        private static readonly Common.Logging.ILog MainLogger = Common.Logging.LogManager.GetLogger("NP6P");

        public static void SetLogFilePath(String logFilePath)
        {
            log4net.Repository.Hierarchy.Hierarchy hierarchy = log4net.LogManager.GetRepository() as log4net.Repository.Hierarchy.Hierarchy;
            if (hierarchy != null)
            {
                // Looks for an appender named "file" on the root logger; the direct cast throws if
                // that appender exists but is not a RollingFileAppender. ActivateOptions applies
                // the new File value.
                log4net.Appender.RollingFileAppender rollingFileAppender = (log4net.Appender.RollingFileAppender)hierarchy.Root.GetAppender("file");
                if (rollingFileAppender != null)
                {
                    rollingFileAppender.File = logFilePath;
                    rollingFileAppender.ActivateOptions();
                }
            }
        }

        public static void LogMessage(int eventID, String message)
        {
            log4net.ThreadContext.Properties["EventID"] = eventID;
            // Level mapping: 0 is Debug, 1000–2999 Info, 3000–4999 Warn, 5000 and above Error, and
            // anything else (1–999 or negative) Info. For example, 5302 logs as Error.
            if (eventID == 0)
                MainLogger.Debug(message);
            else if (eventID >= 1000 && eventID < 3000)
                MainLogger.Info(message);
            else if (eventID >= 3000 && eventID < 5000)
                MainLogger.Warn(message);
            else if (eventID >= 5000)
                MainLogger.Error(message);
            else
                MainLogger.Info(message);
            // Resets the property to 1 after each call, so later log lines on this thread do not
            // carry the previous ID.
            log4net.ThreadContext.Properties["EventID"] = 1;
        }

        public static void LogMessage(int eventID, String message, Exception x)
        {
            log4net.ThreadContext.Properties["EventID"] = eventID;
            if (eventID == 0)
                MainLogger.Debug(message, x);
            else if (eventID >= 1000 && eventID < 3000)
                MainLogger.Info(message, x);
            else if (eventID >= 3000 && eventID < 5000)
                MainLogger.Warn(message, x);
            else if (eventID >= 5000)
                MainLogger.Error(message, x);
            else
                MainLogger.Info(message, x);
            log4net.ThreadContext.Properties["EventID"] = 1;
        }
    }
}
