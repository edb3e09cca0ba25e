/*
 * Defines the log levels and the sink contract that accepts one finished line.
 */
namespace Encore.Log {
    public enum LOG_LEVEL { INFO, WARNING, ERROR, DEBUG, TRACE, WARN, EL_ERROR, EL_TRACE, LOG_LEVEL_ERROR, LOG_LEVEL_INFO, LOG_LEVEL_WARN, LOG_LL_DEBUG, LOG_LL_ERROR };
    public interface ILogImpl {
        bool log(string stringToLog);
    }
}
