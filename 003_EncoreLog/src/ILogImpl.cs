namespace Encore.Log {
    public enum LOG_LEVEL { INFO, WARNING, ERROR };
    /// <summary>
    /// Writes one finished line; returns false when the write did not happen.
    /// </summary>
    public interface ILogImpl {
        bool log(string stringToLog);
    }
}
