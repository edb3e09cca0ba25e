namespace ZaldeVio.Framework.Microkernel.Logging
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel.Composition;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using ZaldeVio.Framework;
    using ZaldeVio.Framework.InternalServices;
    using ZaldeVio.Framework.Logging;

    /// <summary>Logger class.</summary>
    /// <remarks>Uses Enterprise Libary methodology for logging.  See the following which explains the original EntLib Logging Format...
    /// http://msdn.microsoft.com/en-us/library/vstudio/ff656156(v=pandp.50).aspx.
    /// 
    /// It takes the form:
    /// Timestamp (formatted date and time for the format) | Severity (Error, Warning, Info) | Log ID (Unique Id for each Log) | Message
    /// Date time format uses the formatting found in
    /// http://msdn.microsoft.com/en-us/library/8kb3ddd4.aspx.
    /// 
    /// This loggr extends this to the following format ...
    /// Timestamp (formatted in US English) | Severity (Error, Warning, Info) | Win32ThreadID | Module | Log ID (Unique Id for each Log) | fileName@line | Message
    /// 
    /// This format replaces the colon with the tab character and combines the module name & filename/linenumber to a smaller number of columns.
    /// </remarks>
    [Export(typeof(ILogger))]
    [Export(typeof(IMicrokernelLogger))]
    public class Logger : MarshalByRefObject, IMicrokernelLogger, ILogger
    {
        private const int Invalid = -1;
        /// <summary>
        /// Columns are tab-separated: severity, local timestamp with offset, thread id, module, log
        /// id, file@line, message. Changing the column order changes every file written from then
        /// on.
        /// </summary>
        private const string LogTemplate = "{keyvalue(type)}\t{timestamp(yyyyMMddTHHmmss.fffzzzz)}\t{win32ThreadId}\t{keyvalue(module)}\t{keyvalue(logId)}\t{keyvalue(fileName)}@{keyvalue(lineNumber)}\t{message}";
        private const string ZaldeVioEventLogName = "NP#";
        private const string MicrokernelModuleName = "Microkernel";

        private static readonly string[] GeneralCategories = new[] { "General" };
        /// <summary>
        /// Used for any id that is missing from the table, so an unknown id is still logged, with
        /// the severity and event settings of this descriptor, and no exception is thrown.
        /// </summary>
        private static readonly LogDescriptor InvalidLogIdDescriptor = new LogDescriptor(Invalid, "Invalid Log ID {0}", LogType.Microkernel);

        // Microkernel Logs Dictionary
        private static readonly IDictionary<int, LogDescriptor> MicrokernelLogTable =
            MicrokernelLogs.GetTable().ToDictionary(descriptor => descriptor.Id);

        /// <summary>
        /// Sources are created under this log name, and the writer's Source is switched to the
        /// module before each write.
        /// </summary>
        private readonly EventLog _eventLog = new EventLog { Log = ZaldeVioEventLogName };
        /// <summary>
        /// Both writers drain this one queue on a single thread, so entries reach the files in the
        /// order they were added.
        /// </summary>
        private readonly BlockingCollection<LogEntry> _logQueue = new BlockingCollection<LogEntry>(new ConcurrentQueue<LogEntry>());
        private readonly BlockingCollection<EventLogEntry> _eventLogQueue = new BlockingCollection<EventLogEntry>();

        private bool _isDebug;
        private string[] _debugCategories;
        private Thread _logThread;
        private Thread _eventLogThread;
        private LogWriter _writer;
        private LogWriter _debugWriter;
        private IDebugLoggerManager _debugLoggerManager;
        private ILoggerPropertyManager _propertyManager;

        /// <summary>Initializes a new instance of the <see cref="Logger"/> class.</summary>
        public Logger() : this(null)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Logger"/> class.</summary>
        /// <param name="writer">Log writer used during tests</param>
        public Logger(LogWriter writer)
        {
            _writer = writer;
        }

        /// <summary>The core system properties.</summary>
        [Import]
        public ISystemProperties SystemProperties { get; set; }

        /// <summary>Gets a logger purge.</summary>
        /// Provides access to log purging functionality.
        [Import]
        public ILogPurge LogPurge { get; set; }

        /// <summary>Gets the output folder.</summary>
        /// <value>The output folder.</value>
        public string OutputFolder
        {
            get { return _propertyManager.OutputPath; }
        }

        /// <summary>Initializes this logger.</summary>
        public void Initialize()
        {
            // get log properties
            _isDebug = SystemProperties.Get(DefaultSystemProperties.Debug, false);
            // "Console" routes debug entries to the console listener, and that listener is only
            // configured when debug mode is on.
            _debugCategories = _isDebug ? new[] { "Debug", "Console" } : new[] { "Debug" };

            // Must run after SystemProperties is imported. Writers, threads and the purge are all
            // set up here, and Write must not be called before this.
            Initialize(new LoggerPropertyManager(SystemProperties), new DebugLoggerManager(SystemProperties));
        }

        /// <summary>Writes to log log.</summary>
        /// <param name="logId">The log id.</param>
        /// <param name="severity">Log file severity</param>
        /// <param name="eventLogLevel">Event log severity</param>
        /// <param name="eventLogId">Event log identification</param>
        /// <param name="message">The message.</param>
        /// <param name="threadId">The thread id.</param>
        /// <param name="module">The module.</param>
        /// <param name="file">The file.</param>
        /// <param name="line">The line.</param>
        public void Write(int logId, string severity, string eventLogLevel, int eventLogId, string message, string threadId, string module, string file, int line)
        {
            EnqueueLogEntryAndWriteDebug(message, severity, ToEventLogEnum(eventLogLevel), eventLogId, threadId, logId, module, file, line);
        }

        /// <summary>Writes to log debug.</summary>
        /// <param name="message">The message.</param>
        /// <param name="ex">Exception information.</param>
        /// <param name="threadId">The thread id.</param>
        /// <param name="module">The module.</param>
        /// <param name="fileName">The file name.</param>
        /// <param name="line">The line.</param>
        /// <param name="type">The type.</param>
        public void WriteDebug(object message, Exception ex, string threadId, string module, string fileName, int line, string type)
        {
            // Returns early when Initialize has not been called or debug logging is off. Nothing
            // is queued in that case.
            if (_debugLoggerManager == null || !_debugLoggerManager.IsDebugEnabled())
            {
                return;
            }

            // With an exception, the message and the exception text are joined by a newline, for
            // example "Failed\r\nSystem.IOException: ...".
            string consoleMessage = ex == null ? message.ToString() : "{0}{1}{2}".Fmt(message, Environment.NewLine, ex);

            var entry = new LogEntry
                    {
                        Categories = _debugCategories,
                        Message = consoleMessage
                    };

            // The internal log entry only uses UTC dates.
            // This will sort the pre-populated entries as appropriate.
            entry.TimeStamp = entry.TimeStamp.ToLocalTime();

            // A null type means a direct debug call. Entries forwarded from Write carry the
            // upper-cased severity instead.
            entry.ExtendedProperties["type"] = type ?? "DEBUG";
            entry.Win32ThreadId = threadId.ToString(CultureInfo.InvariantCulture);
            entry.ExtendedProperties["module"] = module;
            entry.ExtendedProperties["fileName"] = fileName;
            entry.ExtendedProperties["lineNumber"] = line;
            // Verbose is below the Information filter of the general category, and that writer
            // also lacks the "Debug" and "Console" categories.
            entry.Severity = TraceEventType.Verbose; // set it as VERBOSE, EntLib enterprise format treats it as debug
            _logQueue.Add(entry);
        }

        /// <summary>
        /// Flush queue and dispose of log writer.
        /// </summary>
        public void Dispose()
        {
            // Add.CompleteAdding causes the logging thread to wrap-up logging
            _logQueue.CompleteAdding();
            // Join waits until the thread has drained the queue, because TryTake keeps returning
            // items after CompleteAdding until the queue is empty.
            if (_logThread != null)
            {
                _logThread.Join();
                _logThread = null;
            }

            // Shutdown order matters. The log queue is drained first, then the event-log queue,
            // and only then are the writers disposed, so queued entries are not written to
            // disposed writers.
            _eventLogQueue.CompleteAdding();
            if (null != _eventLogThread)
            {
                _eventLogThread.Join();
                _eventLogThread = null;
            }

            _eventLog.Dispose();

            if (_writer != null)
            {
                _writer.Dispose();
                _writer = null;
            }

            if (_debugWriter != null)
            {
                _debugWriter.Dispose();
                _debugWriter = null;
            }

            LogPurge.Dispose();
        }

        /// <summary>Writes to log.</summary>
        /// <param name="logId">The log id.</param>
        /// <param name="args">Parameterized list of arguments to format log string.</param>
        /// <param name="sourceFilePath">Source file path.</param>
        /// <param name="sourceLineNumber">Source line number.</param>
        public void Write(
            int logId,
            object[] args = null, // null is a valid value
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            // A null or empty args uses the descriptor message as it stands, without formatting.
            WriteLog(logId, sourceFilePath, sourceLineNumber, args);
        }

        /// <summary>Writes to log debug.</summary>
        /// <param name="message">Message being logged.</param>
        /// <param name="ex">Exception information.</param>
        /// <param name="sourceFilePath">Source file path.</param>
        /// <param name="sourceLineNumber">Source line number.</param>
        public void WriteDebug(
            object message,
            Exception ex = null, // null is a valid value
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            // CallerFilePath gives a full path, and only the file name is kept for the file@line
            // column.
            WriteDebug(message: message, ex: ex, threadId: Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture), module: MicrokernelModuleName, fileName: Path.GetFileName(sourceFilePath), line: sourceLineNumber, type: null);
        }

        /// <summary>Gives this remote object an unlimited lifetime.</summary>
        /// <returns>The <see cref="System.Object"/>.</returns>
        public override object InitializeLifetimeService()
        {
            // A null lease keeps this object alive across application domains for as long as the
            // process runs.
            return null;
        }

        /// <summary>The initialise.</summary>
        /// <param name="loggerPropertyManager">The logger property manager.</param>
        /// <param name="debugLoggerManager">The debug logger manager.</param>
        public void Initialize(ILoggerPropertyManager loggerPropertyManager, IDebugLoggerManager debugLoggerManager)
        {
            _propertyManager = loggerPropertyManager;
            _debugLoggerManager = debugLoggerManager;

            // The order is fixed. The folder must exist before the rolling file listeners are
            // built, and the writers must exist before the threads start calling Write on them.
            CreateDirectory();
            InitializeLogWriter();
            StartLoggerThread();
            StartEventLogThread();

            // Purging is limited to the node's subfolder under the output path.
            LogPurge.SetupPurge(Path.Combine(_propertyManager.OutputPath, _propertyManager.NodeName), _propertyManager.NumberOfDaysToKeepLogs);
        }

        /// <summary>
        /// Non-string arguments are replaced in place with their ToString value, so the array
        /// passed in is changed. Null entries stay null, and a null array is returned as null.
        /// </summary>
        internal static object[] ConvertArgsToString(object[] args)
        {
            if (args == null)
            {
                return null;
            }

            int n = args.Length;
            for (int i = 0; i < n; i++)
            {
                object arg = args[i];
                if (arg != null && !(arg is string))
                {
                    args[i] = arg.ToString();
                }
            }

            return args;
        }

        internal LogDescriptor GetLogDescriptorById(int logId)
        {
            LogDescriptor descriptor;
            if (MicrokernelLogTable.TryGetValue(logId, out descriptor))
            {
                return descriptor;
            }

            return InvalidLogIdDescriptor;
        }

        internal void WriteLog(int logId, string file, int line, params object[] args)
        {
            var logDescriptor = GetLogDescriptorById(logId);

            // The descriptor message is used as a format string. If args holds fewer items than
            // the message has placeholders, the formatting fails on the calling thread.
            string message = args == null || args.Length == 0
                                 ? logDescriptor.Message
                                 : logDescriptor.Message.Fmt(args);

            string severity = logDescriptor.Severity.ToString("G");
            var threadId = Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture);

            EnqueueLogEntryAndWriteDebug(message, severity, logDescriptor.EventLogType, logDescriptor.EventLogId, threadId, logId, MicrokernelModuleName, file, line);
        }

        private void CreateDirectory()
        {
            try
            {
                if (!Directory.Exists(_propertyManager.OutputPath))
                {
                    Directory.CreateDirectory(_propertyManager.OutputPath);
                }
            }
            catch (UnauthorizedAccessException)
            {
                // The failure is recorded in the Windows event log, because the file logs cannot
                // be written without the folder. The exception is then rethrown, which stops
                // start-up.
                WriteLogToEventLog(
                    "Error creating output directory {0}. System will not start! Unauthorized Access to the specified directory. Please contact support immediately and make sure to have enough authorization on that directory before running the system again.".Fmt(Path.GetFullPath(_propertyManager.OutputPath)),
                    MicrokernelModuleName,
                    EventLogEntryType.Error,
                    5066);

                throw;
            }
        }

        private void StartLoggerThread()
        {
            _logThread = new Thread(LoggerThread);
            _logThread.Start();
        }

        private void StartEventLogThread()
        {
            _eventLogThread = new Thread(EventLogThread);
            _eventLogThread.Start();
        }

        private void LoggerThread()
        {
            while (!_logQueue.IsCompleted)
            {
                LogEntry entry;
                // The two-second timeout lets the loop re-check IsCompleted, so the thread ends
                // soon after CompleteAdding even while the queue is idle.
                if (_logQueue.TryTake(out entry, 2 * 1000))
                {
                    _writer.Write(entry); // Standard Log
                    // Each entry goes to both writers. Each writer's category filter decides
                    // whether the entry reaches its file.
                    _debugWriter.Write(entry); // Debug Log
                }
            }
        }

        private void EventLogThread()
        {
            while (!_eventLogQueue.IsCompleted)
            {
                EventLogEntry entry;
                if (_eventLogQueue.TryTake(out entry, 2 * 1000))
                {
                    WriteLogToEventLog(message: entry.Message, module: entry.Module, type: entry.Type, id: entry.Id);
                }
            }
        }

        private void InitializeLogWriter()
        {
            CreateGeneralWriter();
            CreateDebugWriter();
        }

        private void CreateGeneralWriter()
        {
            var overrides = new NameValueCollection
                                {
                                    {"outputPath", _propertyManager.OutputPath},
                                    {"maxSize", _propertyManager.MaxLogFileSize},
                                    {"node", _propertyManager.NodeName}
                                };

            var configurationSource =
                new ConfigurationSourceBuilder();

            configurationSource.ConfigureInstrumentation()
                .ForApplicationInstance("ZaldeVio")
                .EnableLogging();

            configurationSource.ConfigureLogging()
                .WithOptions.DoNotRevertImpersonation()
                .LogToCategoryNamed("General")
                    .WithOptions.SetAsDefaultCategory()
                    .SendTo.Custom(
                        "GeneralCustom",
                        typeof(CustomRollingFileTraceListener),
                        overrides)
                    .FormatWith(new FormatterBuilder().TextFormatterNamed("flat formatter").UsingTemplate(LogTemplate))
                    .Filter(SourceLevels.Information);

            // The configuration is copied into a dictionary source and a container is built from
            // it, so the writer gets its settings from this code and not from the app config.
            using (var configurationSourceInstance = new DictionaryConfigurationSource())
            {
                configurationSource.UpdateConfigurationWithReplace(configurationSourceInstance);
                var container =
                    EnterpriseLibraryContainer.CreateDefaultContainer(configurationSourceInstance);
                _writer = container.GetInstance<LogWriter>();
            }
        }

        private void CreateDebugWriter()
        {
            var configurationSource = new ConfigurationSourceBuilder();

            var overrides = new NameValueCollection
                                {
                                    {"outputPath", _propertyManager.OutputPath},
                                    {"maxSize", _debugLoggerManager.DebugLogFileSize},
                                    {"node", _propertyManager.NodeName},
                                    {"isDebug", "true"}
                                };

            configurationSource.ConfigureInstrumentation()
                .ForApplicationInstance("ZaldeVio")
                .EnableLogging();

            var sendToCustomTraceListener = configurationSource.ConfigureLogging()
                .WithOptions.DoNotRevertImpersonation()
                .LogToCategoryNamed("Debug")
                .WithOptions.SetAsDefaultCategory()
                .SendTo.Custom("DebugCustom", typeof(CustomRollingFileTraceListener), overrides)
                .FormatWith(new FormatterBuilder().TextFormatterNamed("flat formatter").UsingTemplate(LogTemplate));

            if (_isDebug)
            {
                sendToCustomTraceListener.LogToCategoryNamed("Console")
                    .SendTo.Custom<ConsoleTraceListener>("Console")
                    .FormatWith(new FormatterBuilder().TextFormatterNamed("console formatter").UsingTemplate("{keyvalue(module)}: {message}"));
            }

            using (var configurationSourceInstance = new DictionaryConfigurationSource())
            {
                configurationSource.UpdateConfigurationWithReplace(configurationSourceInstance);
                var container =
                    EnterpriseLibraryContainer.CreateDefaultContainer(configurationSourceInstance);
                _debugWriter = container.GetInstance<LogWriter>();
            }
        }

        private void EnqueueLogEntryAndWriteDebug(string message, string severity, EventLogLevel eventLogLevel, int eventLogId, string threadId, int logId, string module, string file, int line)
        {
            var entry = new LogEntry
            {
                Categories = GeneralCategories,
                Message = message.Length <= 400 ? message : message.Substring(0, 400)
            };

            var userSeverity = severity.ToUpper(CultureInfo.InvariantCulture);
            string fileName = Path.GetFileName(file);

            // EL logging overrides any datetime set by user with UTC datetime.
            // Check http://stackoverflow.com/questions/14616636/enterprise-library-logs-incorrect-time
            // We had to use LogEntry.TimeStamp specify local time.
            entry.TimeStamp = entry.TimeStamp.ToLocalTime();

            entry.ExtendedProperties["type"] = userSeverity;
            entry.Win32ThreadId = threadId;
            entry.ExtendedProperties["logId"] = logId.ToString(CultureInfo.InvariantCulture);
            entry.ExtendedProperties["module"] = module;
            entry.ExtendedProperties["fileName"] = fileName;
            entry.ExtendedProperties["lineNumber"] = line;
            // The original-case severity is mapped here, so for example "warning" in lower case
            // falls through to Information.
            entry.Severity = ToTraceEventType(severity);
            _logQueue.Add(entry);

            // Every regular entry is also sent to the debug log when debug logging is enabled.
            WriteDebug(message: message, ex: null, threadId: threadId, module: module, fileName: fileName, line: line, type: userSeverity);

            // Write to event log queue
            if (eventLogLevel != EventLogLevel.None)
            {
                _eventLogQueue.Add(new EventLogEntry()
                {
                    Message = message,
                    Module = module,
                    Type = (EventLogEntryType)eventLogLevel,
                    Id = eventLogId,
                });
            }
        }

        private static EventLogLevel ToEventLogEnum(string eventLogLevel)
        {
            EventLogLevel eventLogEnum;
            // If parsing fails, eventLogEnum is left at default(EventLogLevel). Whether that value
            // means no event-log write depends on how the enum is defined.
            Enum.TryParse(value: eventLogLevel, ignoreCase: true, result: out eventLogEnum);

            return eventLogEnum;
        }

        private static TraceEventType ToTraceEventType(string severity)
        {
            // The name is matched case-sensitively by the LogType value it names, so an alias that
            // Enum.ToString may give (such as "ErrorLog" or "Critical") maps as its value does. Any
            // other value, including "Info", maps to Information.
            LogType type;
            Enum.TryParse(severity, out type);
            switch (type)
            {
                case LogType.Warning:
                    return TraceEventType.Warning;
                case LogType.Error:
                    return TraceEventType.Error;
                case LogType.Fatal:
                    return TraceEventType.Critical;
                default:
                    return TraceEventType.Information;
            }
        }

        private void WriteLogToEventLog(string message, string module, EventLogEntryType type, int id)
        {
            // Errors are swallowed, so a failed event-log write cannot stop the thread or the
            // start-up path.
            Utils.IgnoreErrors(() =>
            {
                // Set module as event source if it doesn't exist
                if (!EventLog.SourceExists(module))
                    EventLog.CreateEventSource(module, ZaldeVioEventLogName);

                _eventLog.Source = module;
                _eventLog.WriteEntry(message: message, type: type, eventID: id);
            });
        }

        /// <summary>Class used for appending entries to EventLog.</summary>
        private class EventLogEntry
        {
            public string Message { get; set; }

            public string Module { get; set; }

            public EventLogEntryType Type { get; set; }

            public int Id { get; set; }
        }
    }
}
