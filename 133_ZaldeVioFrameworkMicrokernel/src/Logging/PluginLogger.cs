/*
 * Forwards one plugin's log calls to the microkernel logger, tagged with the plugin's short name.
 * Each write becomes a task chained after the previous one, so writes run in call order without
 * blocking the caller. Numbered writes take their message, severity and event log fields from the
 * id table, and format args into the message when any are given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using ZaldeVio.Framework.Extensions;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Framework.Microkernel.Logging
{
    [Serializable]
    public class PluginLogger : ILogger
    {
        private readonly string _module;
        private readonly IMicrokernelLogger _logger;
        private readonly IDictionary<int, LogDescriptor> _table;
        [NonSerialized]
        private Task _lastWriteTask;
        private readonly object _lastWriteTaskMutex = new object();
        private static readonly LogDescriptor InvalidDescriptor = new LogDescriptor(-1, "Invalid Log ID {0}", LogType.Error);

        public PluginLogger(IMicrokernelLogger logger, PluginDescriptor descriptor, IDictionary<int, LogDescriptor> table)
        {
            _logger = logger;
            _module = descriptor.ShortName;
            _table = table;
        }

        public void Write(int logId, object[] args = null,
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            // Captured before queuing because the continuation runs on another thread, which would
            // report a different id.
            var threadId = Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture);
            EnqueueTask(() =>
                {
                    var descriptor = GetLogDescriptor(logId);
                    // With no args the template is used as-is, so braces in it are not parsed as
                    // placeholders.
                    var message = args == null || args.Length == 0 ? descriptor.Message : StringExtensions.Fmt(descriptor.Message, args);
                    _logger.Write(logId, descriptor.Severity.ToString("G"), descriptor.EventLogType.ToString("G"),
                        descriptor.EventLogId, message, threadId, _module, sourceFilePath, sourceLineNumber);
                });
        }

        public void WriteDebug(object message, Exception ex = null,
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            var threadId = Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture);
            EnqueueTask(() =>
                {
                    var msg = ex == null ? message.ToString() : StringExtensions.Fmt("{0}{1}{2}", message, Environment.NewLine, ex);
                    // Only the file name is passed here, whereas Write passes the full caller
                    // path.
                    _logger.WriteDebug(msg, null, threadId, _module, Path.GetFileName(sourceFilePath), sourceLineNumber, null);
                });
        }

        private void EnqueueTask(Action action)
        {
            lock (_lastWriteTaskMutex)
                _lastWriteTask = (_lastWriteTask ?? TaskEx.FromResult(0)).ContinueWith(t => action());
        }

        private LogDescriptor GetLogDescriptor(int logId)
        {
            LogDescriptor descriptor;
            // Ids missing from the table map to InvalidDescriptor, logged with Error type, instead
            // of throwing.
            return !_table.TryGetValue(logId, out descriptor)
                ? InvalidDescriptor
                : descriptor;
        }
    }
}
