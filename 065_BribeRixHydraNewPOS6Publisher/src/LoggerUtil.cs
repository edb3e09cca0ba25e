/*
 * Routes the publisher's log output through a Common.Logging logger named NP6P, and lets the
 * log4net file appender's path be changed at run time.
 */
using log4net;
using log4net.Repository.Hierarchy;
using log4net.Appender;
using System;

namespace BribeRix.Hydra.NewPOS6Publisher
{
    public static class LoggerUtil
    {
        private static readonly Common.Logging.ILog MainLogger = Common.Logging.LogManager.GetLogger("NP6P");

        public static void SetLogFilePath(string logFilePath)
        {
            Hierarchy hierarchy = LogManager.GetRepository() as Hierarchy;
            if (hierarchy != null)
            {
                // Only the appender named "file" on the root logger is redirected; the cast throws
                // if that appender is not a RollingFileAppender.
                RollingFileAppender rollingFileAppender = (RollingFileAppender)hierarchy.Root.GetAppender("file");
                if (rollingFileAppender != null)
                {
                    rollingFileAppender.File = logFilePath;
                    // ActivateOptions makes the new File path take effect.
                    rollingFileAppender.ActivateOptions();
                }
            }
        }

        public static void LogMessage(int eventID, string message)
        {
            // The event ID reaches log4net layouts through the thread context and is reset to 1
            // afterwards. The level follows the ID: 0 is Debug, 1000–2999 Info, 3000–4999 Warn,
            // 5000 and above Error, and any other value, such as 1–999 or a negative number, Info.
            log4net.ThreadContext.Properties["EventID"] = eventID;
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
            log4net.ThreadContext.Properties["EventID"] = 1;
        }
        public static void LogMessage(int eventID, string message, Exception x)
        {
            // Same level mapping as the overload above, with the exception attached.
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
