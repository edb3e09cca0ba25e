using System;

namespace ZaldeVio.Framework.Microkernel.Logging
{
    /// <summary>
    /// Microkernel Logger
    /// </summary>
    public interface IMicrokernelLogger : IDisposable
    {
        /// <summary>
        /// Gets the output folder.
        /// </summary>
        /// <value>
        /// The output folder.
        /// </value>
        string OutputFolder { get; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Writes the specified log identifier.
        /// </summary>
        /// <param name="logId">The log identifier.</param>
        /// <param name="severity">The severity.</param>
        /// <param name="eventLogLevel">The event log level.</param>
        /// <param name="eventLogId">The event log identifier.</param>
        /// <param name="message">The message.</param>
        /// <param name="threadId">The thread identifier.</param>
        /// <param name="module">The module.</param>
        /// <param name="file">The file.</param>
        /// <param name="line">The line.</param>
        void Write(int logId, string severity, string eventLogLevel, int eventLogId, string message, string threadId, string module, string file, int line);

        /// <summary>
        /// Writes the debug.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="threadId">The thread identifier.</param>
        /// <param name="module">The module.</param>
        /// <param name="file">The file.</param>
        /// <param name="line">The line.</param>
        /// <param name="type">The type.</param>
        void WriteDebug(object message, Exception ex, string threadId, string module, string file, int line, string type);
    }
}
