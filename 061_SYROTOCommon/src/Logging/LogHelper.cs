using System;
using log4net;
using log4net.Core;

namespace SYROTO.Common.Logging
{
    /// <summary>
    /// The kiosk's log: the log4net logger named Constants.LoggerName. The overloads below take the
    /// event id of LogEventID and hand it to log4net as the "EventID" property of the event (the
    /// property that log4net's EventLogAppender writes as the Windows event id).
    /// </summary>
    public static class LogHelper
    {
        public static readonly ILog Log = LogManager.GetLogger(Constants.LoggerName);

        public static void Warn(this ILog log, object message, int eventId) { Write(log, Level.Warn, message, null, eventId); }
        public static void Error(this ILog log, object message, int eventId) { Write(log, Level.Error, message, null, eventId); }
        public static void Error(this ILog log, object message, Exception exception, int eventId) { Write(log, Level.Error, message, exception, eventId); }

        private static void Write(ILog log, Level level, object message, Exception exception, int eventId)
        {
            var logger = log.Logger;
            if (!logger.IsEnabledFor(level)) return;

            var loggingEvent = new LoggingEvent(typeof(LogHelper), logger.Repository, logger.Name, level, message, exception);
            loggingEvent.Properties["EventID"] = eventId;
            logger.Log(loggingEvent);
        }
    }
}
