/*
 * Formats each call with an ILogFormatter and hands the resulting string to an ILogImpl sink,
 * discarding the sink's success flag.
 */
using System;

namespace Encore.Log {
    public class Logger : ILogBase {

        private static Logger _instance = null;
        private ILogImpl _log;
        private ILogFormatter _logForMatter;

        public Logger() {
            // By default writes to today's yyyyMMdd followed by log.log in the current directory.
            _log = new FileLogImplement("", "log");
            _logForMatter = new DefaultLogFormatter();
        }
        public Logger(ILogImpl implementor, ILogFormatter formatter) {
            _log = implementor;
            _logForMatter = formatter;
        }
        /// <summary>
        /// Created on first access and reused after that; the two-argument constructor builds
        /// separate instances.
        /// </summary>
        public static Logger DefaultInstance {
            get {
                if (_instance == null)
                    _instance = new Logger();
                return _instance;
            }

        }

        public void setLogImpl(ILogImpl impl) {
            _log = impl;
        }
        private void setLogFormatter(ILogFormatter frmttr) {
            _logForMatter = frmttr;
        }
        public void logExeption(LOG_LEVEL level, Exception e) {
            _log.log(_logForMatter.logException(level, e));
        }

    
        public void logExeption(LOG_LEVEL level, string customMessage, Exception e) {
            _log.log(_logForMatter.logException(level, customMessage, e));
        }

        public void logMsg(LOG_LEVEL level, string msg) {
            _log.log(_logForMatter.log(level, msg));
        }

        /// <summary>
        /// Sends an empty string past the formatter; sinks derived from FileLoggerBase append a
        /// newline, so a blank line results.
        /// </summary>
        public void newLine() {
            _log.log("");
        }
    }
}
