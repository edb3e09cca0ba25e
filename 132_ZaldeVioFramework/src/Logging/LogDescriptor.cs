/*
 * An immutable description of one log entry: id, message text, severity, event log id and level,
 * and optional cause and solution texts. The shorter constructors all forward to the full one,
 * filling the missing values with 0, the default level or empty strings. After construction the
 * values cannot change.
 */
namespace ZaldeVio.Framework.Logging
{
    [System.Serializable]
    public struct LogDescriptor
    {
        /// <summary>
        /// The call to this() zeroes the struct first, which is what lets the auto-properties be
        /// assigned inside a struct constructor.
        /// </summary>
        public LogDescriptor(int id, string message, LogType severity,
            int eventLogId, EventLogLevel eventLogType, string logPossibleCause, string logPossibleSolution)
            : this()
        {
            Id = id;
            Message = message;
            Severity = severity;
            EventLogId = eventLogId;
            EventLogType = eventLogType;
            LogPossibleCause = logPossibleCause;
            LogPossibleSolution = logPossibleSolution;
        }

        /// <summary>
        /// The form callers use with named event log arguments; empty cause and solution strings.
        /// </summary>
        public LogDescriptor(int id, string message, LogType severity, EventLogLevel eventLogLevel, int eventLogCode)
            : this(id, message, severity, eventLogCode, eventLogLevel, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// EventLogId becomes 0 and EventLogType becomes the zero value of EventLogLevel. A
        /// default-constructed LogDescriptor instead leaves Message, LogPossibleCause and
        /// LogPossibleSolution null rather than empty.
        /// </summary>
        public LogDescriptor(int id, string message, LogType severity)
            : this(id, message, severity, 0, default(EventLogLevel), string.Empty, string.Empty)
        {
        }

        public int Id
        {
            get;
            private set;
        }

        public string Message
        {
            get;
            private set;
        }

        public LogType Severity
        {
            get;
            private set;
        }

        public int EventLogId
        {
            get;
            private set;
        }

        public EventLogLevel EventLogType
        {
            get;
            private set;
        }

        public string LogPossibleCause
        {
            get;
            private set;
        }

        public string LogPossibleSolution
        {
            get;
            private set;
        }
    }
}
