/*
 * Logging contract with one method per severity. The compiler fills in the caller's file path and
 * line number through the caller-info attributes, so callers pass only the message.
 */
using System.Runtime.CompilerServices;

namespace ZaldeVio.Drivers.Pos.Ui
{
    public interface ILog
    {
        void WriteInfo(string logMessage, [CallerFilePath]string sourceFilePath = "", [CallerLineNumber]int sourceLineNumber = 0);

        void WriteDebug(string logMessage, [CallerFilePath]string sourceFilePath = "", [CallerLineNumber]int sourceLineNumber = 0);

        void WriteWarning(string logMessage, [CallerFilePath]string sourceFilePath = "", [CallerLineNumber]int sourceLineNumber = 0);

        void WriteError(string logMessage, [CallerFilePath]string sourceFilePath = "", [CallerLineNumber]int sourceLineNumber = 0);
    }
}
