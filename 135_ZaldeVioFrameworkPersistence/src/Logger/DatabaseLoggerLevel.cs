/*
 * Log verbosity levels with implicit values 0 (Off) to 6 (Trace), rising in detail.
 */
namespace ZaldeVio.Framework.Persistence.Logger
{
  public enum DatabaseLoggerLevel
  {
    Off,
    Fatal,
    Error,
    Warn,
    Info,
    Debug,
    Trace,
  }
}
