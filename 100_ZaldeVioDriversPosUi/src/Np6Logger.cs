using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ZaldeVio.Drivers.Pos.Ui
{
    /// <summary>
    /// Np6Logger
    /// </summary>
    public class Np6Logger: ILog
    {
        #region Methods
        /// <summary>
        /// Write a information message on the log.
        /// </summary>
        /// <param name="logMessage">The message to write on the log file.</param>
        /// <param name="sourceFilePath">The source of the file path</param>
        /// <param name="sourceLineNumber">The source of the line number</param>
        /// <returns>Void</returns>

        public void WriteInfo(string logMessage, [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            // Logs the name of the first module of this assembly, not the caller's module. The
            // same pattern repeats in each Write method.
            var executing = System.Reflection.Assembly.GetExecutingAssembly();
            var executingModule = executing.GetModules()[0];
            // File and line come from the caller-info attributes, so the caller should not pass
            // them explicitly.
            ZaldeVioDriversPosUiLog(executingModule.Name, sourceFilePath, sourceLineNumber, (int)LogIds.LogIDInformation, logMessage);
        }

        /// <summary>
        /// Writes the debug.
        /// </summary>
        /// <param name="logMessage">The log message.</param>
        /// <param name="sourceFilePath">The source file path.</param>
        /// <param name="sourceLineNumber">The source line number.</param>
        public void WriteDebug(string logMessage, [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            var executing = System.Reflection.Assembly.GetExecutingAssembly();
            var executingModule = executing.GetModules()[0];
            ZaldeVioDriversPosUiLog(executingModule.Name, sourceFilePath, sourceLineNumber, (int)LogIds.LogIDDebugging, logMessage);
        }

        /// <summary>
        /// Write a warning message on the log.
        /// </summary>
        /// <param name="logMessage">The message to write on the log file.</param>
        /// <param name="sourceFilePath">The source of the file</param>
        /// <param name="sourceLineNumber">The source of the line number</param>
        /// <returns>Void.</returns>
        public void WriteWarning(string logMessage, [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            var executing = System.Reflection.Assembly.GetExecutingAssembly();
            var executingModule = executing.GetModules()[0];
            ZaldeVioDriversPosUiLog(executingModule.Name, sourceFilePath, sourceLineNumber, (int)LogIds.LogIDWarning, logMessage);
        }

        /// <summary>
        /// Write a error on the log file.
        /// </summary>
        /// <param name="logMessage">The message to write on the log file.</param>
        /// <param name="sourceFilePath">The source of the file</param>
        /// <param name="sourceLineNumber">The source of the line number</param>
        /// <returns>Void.</returns>
        public void WriteError(string logMessage, [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            var executing = System.Reflection.Assembly.GetExecutingAssembly();
            var executingModule = executing.GetModules()[0];
            ZaldeVioDriversPosUiLog(executingModule.Name, sourceFilePath, sourceLineNumber, (int)LogIds.LogIDError, logMessage);
        }

        #endregion

        #region External logger
        /// <summary>
        /// Log using NpGui
        /// </summary>
        /// <param name="moduleName">Module logging</param>
        /// <param name="file">Log source</param>
        /// <param name="line">Line of source log</param>
        /// <param name="logId">Type of log</param>
        /// <param name="log">Information</param>
        [DllImport("npGuiSharp.dll", EntryPoint = "ZaldeVioDriversPosUiLog", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ZaldeVioDriversPosUiLog(string moduleName, string file, int line, int logId, string log);
        #endregion
    }
}
