/*
 * Turns a level plus a message or exception into one line "[timestamp] [LEVEL] [message]", with
 * the timestamp as yyyyMMdd HHmmss.fff and the level as the enum member name.
 */
using System;

namespace Encore.Log {
    public class DefaultLogFormatter : ILogFormatter {
        private const string logFormat = "[{0}] [{1}] [{2}]";
        public string logException(LOG_LEVEL level, Exception e) {
            return getFormattedLog(level, getExceptionString(e));
        }

        private string getFormattedLog(LOG_LEVEL level, string finalMsg) {
            return string.Format(logFormat, DateTime.Now.ToString("yyyyMMdd HHmmss.fff"), level.ToString(), finalMsg);
        }

        public string logException(LOG_LEVEL level, string customMsg, Exception e) {
            // The custom text comes first as usermsg=..., followed by the exception fields.
            string finalMsg = string.Format("usermsg={0}, {1}", customMsg,getExceptionString(e));
            return getFormattedLog(level, finalMsg);
        }

        public string log(LOG_LEVEL level, string message) {
            return getFormattedLog(level, message);
        }

        private string getExceptionString(Exception e) {
            // The inner exception is written through ToString, which includes its own stack trace;
            // it is empty when there is none.
            string finalMsg = string.Format("exc.message:{0}, exc.stacktrace:{1}, exc.source:{2}, exc.innerexc:{3} ", e.Message, 
                e.StackTrace, e.Source, e.InnerException == null ? "" : e.InnerException.ToString());
            return finalMsg;
        }
        public string newLine() {
            return Environment.NewLine;
        }
    }
}
