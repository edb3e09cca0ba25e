/*
 * Writes log entries by numeric id, and free-form debug messages.
 */
namespace ZaldeVio.Framework.Logging
{
    using System;
    using System.Runtime.CompilerServices;

    public interface ILogger
    {
        /// <summary>
        /// The compiler fills sourceFilePath and sourceLineNumber at each call site; args is a
        /// plain array, not params, so callers build it.
        /// </summary>
        void Write(int logId, object[] args = null, [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0);

        void WriteDebug(object message, Exception ex = null, [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0);
    }
}
