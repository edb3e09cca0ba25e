using System;
using System.Threading.Tasks;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Framework.Persistence.Logger
{
  public interface IDatabaseLogger
  {
    /// <summary>
    ///   Changes the logger level for the database
    /// </summary>
    /// <param name="level">lowest to log level</param>
    void Enable(DatabaseLoggerLevel level);

    /// <summary>
    ///   Schedules to change the Logger level after a given time for the database
    /// </summary>
    /// <param name="dueTime">
    ///   The time span to wait before changing the log level. Use <see cref="Timeout.InfiniteTimeSpan" /> to prevent the
    ///   method
    ///   from executing
    /// </param>
    /// <param name="level">lowest to log level</param>
    Task ScheduleLogLevelChangeAsync(TimeSpan dueTime, DatabaseLoggerLevel level);
  }
}
