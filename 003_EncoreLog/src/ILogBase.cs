/*
 * Caller-facing logging contract for exceptions, messages and blank lines, each tagged with a
 * level.
 */
using System;

namespace Encore.Log {
    public interface ILogBase {
        void logExeption(LOG_LEVEL level, Exception e);
        void logExeption(LOG_LEVEL level, string customMessage, Exception e);
        void logMsg(LOG_LEVEL level, string msg);
        void newLine();
    }
}
