/*
 * Contract for turning a level and a message or exception into the text line a sink writes.
 */
using System;

namespace Encore.Log {
    public interface ILogFormatter {
        string logException(LOG_LEVEL level, Exception e);
        string logException(LOG_LEVEL level, string customMsg, Exception e);
        string log(LOG_LEVEL level, string Message);
        string newLine();
    }
}
