/*
 * Deletes dated log subfolders that fall outside a retention window, using a scheduler timer.
 * SetupPurge turns the day count into a number, clamps it and starts a named timer with zero due
 * time and a one-day period that runs PurgeOldLogs. Dispose stops that timer.
 */
using System;
using System.Globalization;
using System.ComponentModel.Composition;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Microkernel.Wrappers.IO;

namespace ZaldeVio.Framework.Microkernel.Logging
{
    [Export(typeof(ILogPurge))]
    public class LogPurge : ILogPurge, IDisposable
    {
        private const string LogPurgeTimerName = "LogPurgeTimer";

        [Import]
        internal IScheduler Scheduler { get; set; }

        [Import]
        internal IDirectory Directory { get; set; }

        private ITimer _timer;

        public void SetupPurge(string mainLogDirectory, string numberOfDaysToKeepLogs)
        {
            int daysToKeepLogs;
            // A null or non-numeric setting falls back to seven days.
            if (!int.TryParse(numberOfDaysToKeepLogs, out daysToKeepLogs)) daysToKeepLogs = 7;

            // Clamps retention to the range 3 to 15 days, so "30" becomes 15 and "1" becomes 3.
            if (daysToKeepLogs > 15) daysToKeepLogs = 15;

            if (daysToKeepLogs < 3) daysToKeepLogs = 3;

            _timer = Scheduler.CreateTimer(LogPurgeTimerName, () => PurgeOldLogs(mainLogDirectory, daysToKeepLogs), TimeSpan.Zero,
                                           TimeSpan.FromDays(1));
        }

        private void PurgeOldLogs(string mainLogDirectory, int numberOfDaysToKeep)
        {
            // Compute limit 
            var limit = DateTime.Today.AddDays(-numberOfDaysToKeep);

            foreach (var dir in Directory.EnumerateDirectories(mainLogDirectory))
            {
                DateTime existingDate;
                // Only folders whose whole name parses as yyyyMMdd are considered. Any other
                // folder in the log directory is left alone.
                if (DateTime.TryParseExact(dir.Name, new[] { "yyyyMMdd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out existingDate))
                {
                    if (existingDate > limit) continue;

                    // Delete failures, such as files in use, are ignored and retried next day.
                    Utils.IgnoreErrors(() => dir.Delete(true));
                }
            }
        }

        public void Dispose()
        {
            if (_timer != null)
            {
                _timer.Dispose();
            }
        }
    }
}
