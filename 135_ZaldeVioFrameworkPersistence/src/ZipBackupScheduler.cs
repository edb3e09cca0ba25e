/*
 * Runs as a microkernel extension that zips each database backup directory in the configured
 * backup folder and then deletes the directory. When purge is enabled, it also deletes ZIP files
 * older than the retention period. OnMicrokernelStarting subscribes to kernel start and to system
 * clock changes. On start, Schedule creates the timer lazily and points it at the nearest allowed
 * time of day with a one-day period. Every tick goes through TryCheckBackupFolder, and stopping
 * the kernel disposes the instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Ionic.Zip;
using Ionic.Zlib;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel;
using ZaldeVio.Framework.Microkernel.Logging;
using ZaldeVio.Framework.Microkernel.Wrappers.Win32;
using ZaldeVio.Framework.Persistence.Extensions;

namespace ZaldeVio.Framework.Persistence
{
	[Export(typeof(IMicrokernelExtension))]
	public partial class ZipBackupScheduler : IMicrokernelExtension, IDisposable
	{
		/// <summary>
		/// Minus one millisecond, used as the due time when the timer is created. Schedule later
		/// replaces it through Change.
		/// </summary>
		private static readonly TimeSpan Infinite = TimeSpan.FromMilliseconds(-1);

		// Array is sorted ascending by the Hour property
		private static readonly Time[] AllowedTimes = new[] { new Time(5, 0, 0), new Time(22, 0, 0) };

		/// <summary>
		/// Retention days and the purge flag are read from system properties on first use only, so
		/// later property changes are not seen by this instance.
		/// </summary>
		private readonly Lazy<int> _lazyBackupRetention;
		private readonly Lazy<bool> _lazyIsBackupPurgeEnabled;
		/// <summary>
		/// Taken with Monitor.TryEnter, so a pass that starts while another is running is skipped
		/// rather than queued.
		/// </summary>
		private readonly object _mutex = new object();

		[Import]
		internal IClock Clock { get; set; } = SystemClock.Instance;

		[Import]
		internal ILogger Logger { get; set; } = EmptyLogger.Instance;

		[Import]
		internal IScheduler Scheduler { get; set; }

		[Import]
		internal ISystemEvents SystemEvents { get; set; }

		[Import]
		internal ISystemProperties SystemProperties { get; set; }

		[Import]
		internal IMicrokernelInstance MicrokernelInstance { get; set; }

		/// <summary>
		/// Number of attempts to delete each file after scanning the backup folder. Useful to overcome file locks by external actors.
		/// By default, 10. Requirement for farms.
		/// </summary>
		internal int Retries { get; set; } = 10;

		/// <summary>
		/// Interval between each attempt to perform a given action against a file. By default, 1 second. Requirement for farms.
		/// </summary>
		internal TimeSpan RetriesInterval { get; set; } = TimeSpan.FromSeconds(1);

		/// <summary>
		/// Create a new instance of the type.
		/// </summary>
		public ZipBackupScheduler()
		{
			_lazyBackupRetention = new Lazy<int>(GetBackupRetentionPeriod);
			_lazyIsBackupPurgeEnabled = new Lazy<bool>(GetIfBackupPurgeIsEnabled);
			// The timer is not created here. It is created on the first read of LazyTimer.Value,
			// which happens in Schedule.
			LazyTimer = new Lazy<ITimer>(GetStoppedTimer);
		}

		private Lazy<ITimer> LazyTimer { get; }

		private int BackupRetention => _lazyBackupRetention.Value;

		private bool IsBackupPurgeEnabled => _lazyIsBackupPurgeEnabled.Value;

		private string BackupFolderPath
		{
			get { return SystemProperties.Get(DefaultSystemProperties.DatabaseBackupFolder); }
		}

		#region IMicrokernelExtension Members

		public void OnMicrokernelStarting()
		{
			SystemEvents.TimeChanged += OnTimeChanged;
			MicrokernelInstance.Started += OnMicrokernelStarted;
		}

		public void OnMicrokernelStopping()
		{
			Dispose();
		}

		#endregion IMicrokernelExtension Members

		#region IDisposable Implementation

		public void Dispose()
		{
			SystemEvents.TimeChanged -= OnTimeChanged;
			MicrokernelInstance.Started -= OnMicrokernelStarted;

			// Checking IsValueCreated avoids creating a timer just to dispose it when Schedule
			// never ran.
			if (LazyTimer.IsValueCreated)
			{
				LazyTimer.Value.Dispose();
			}
		}

		#endregion IDisposable Implementation

		private static string GetPrintableDetails(FileInfo file)
		{
			return string.Format(
				"{0} / Size (bytes): {1} / Created At: {2:G}",
				file.Name, file.Length, file.CreationTime);
		}

		private static string GetPrintableDetails(DirectoryInfo directory)
		{
			return string.Format(
				"{0} / Created At {1:G}",
				directory.Name, directory.CreationTime);
		}

		private static StringBuilder TabularAppendLine(StringBuilder stringBuilder, string value)
		{
			return stringBuilder.Append('\t').AppendLine(value);
		}

        /// <summary>
        /// Lazy filter by age since creation. With the reference at day 10 12:00 and days set to 7,
        /// a file created day 3 12:00 (7.0 days) qualifies, but one created day 3 13:00 (about 6.96
        /// days) does not.
        /// </summary>
        private static IEnumerable<FileInfo> GetFilesOlderThan(FileInfo[] files, DateTime reference, int days)
        {
            foreach (var file in files)
            {
                if ((reference - file.CreationTime).TotalDays >= days)
                    yield return file;
            }
        }

		/// <summary>
		/// Returns the wait until the nearest listed time of day, moving any time already passed
		/// today to tomorrow. An empty sequence yields TimeSpan.MaxValue.
		/// </summary>
		private static TimeSpan GetMinimumDueTime(DateTime reference, IEnumerable<Time> times)
		{
			var min = TimeSpan.MaxValue;
			foreach(var time in times)
			{
				var thiz = new DateTime(reference.Year, reference.Month, reference.Day, time.Hour, time.Minute, time.Second);
				// At 23:30 both times have passed, giving 5h30m and 22h30m, so 5h30m wins. At
				// 10:00 the result is 12h until 22:00.
				if(reference > thiz)
				{
					thiz = thiz.AddDays(1);
				}
				var diff = thiz - reference;
				if(min > diff)
				{
					min = diff;
				}
			}
			return min;
		}

		private int GetBackupRetentionPeriod()
		{
			int retention;
			// A missing or non-numeric value falls back to 7 days. Parsed values, including 0 or
			// negatives, are used as given.
			return !int.TryParse(SystemProperties.Get(DefaultSystemProperties.NumberOfDaysToKeepDbBackups), out retention)
				? 7
				: retention;
		}

		private bool GetIfBackupPurgeIsEnabled()
		{
			bool isEnabled;
			// Purge is on unless the property parses as false. A missing or unparseable value
			// enables it.
			return !bool.TryParse(SystemProperties.Get(DefaultSystemProperties.EnableDbBackupPurge), out isEnabled) || isEnabled;
		}

		private void TryDelete(FileInfo file)
		{
			var fullPath = file.FullName;

			try
			{
				Microkernel.Utils.ExecuteWithRetry(file.Delete, Retries, RetriesInterval);
				// Logged only after the delete call returned. Any exception from the retried
				// delete is caught below and logged at debug level only.
				Logger.Write(MicrokernelLogs.DbBackupPurged, new object[] { fullPath });
			}
			catch(Exception ex)
			{
				Logger.WriteDebug(string.Format("Unexpected error while trying to delete [{0}] file.", fullPath), ex);
			}
		}

		private void TryDelete(DirectoryInfo directory)
		{
			var fullPath = directory.FullName;

			try
			{
				// The backup folder goes with its content; the same retries as for files apply.
				Microkernel.Utils.ExecuteWithRetry(() => directory.Delete(true), Retries, RetriesInterval);
			}
			catch(Exception ex)
			{
				Logger.WriteDebug(string.Format("Unexpected error while trying to delete [{0}] directory.", fullPath), ex);
			}
		}

		private void Compress(DirectoryInfo directory)
		{
			var stopWatch = Stopwatch.StartNew();
			var directoryName = directory.Name;
			var fullPath = directory.FullName;
			var destination = fullPath + ".zip";

			using (var zipFile = new ZipFile())
			{
				// Turns off the zip library's parallel deflation and uses its fastest compression
				// level.
				zipFile.ParallelDeflateThreshold = -1; 
				zipFile.CompressionLevel = CompressionLevel.BestSpeed;
				zipFile.Comment = "Corrupted database zip file created at: {0:G}".Fmt(Clock.Now);
				// Entries go under a top folder named after the directory, and the archive is
				// saved beside it, so Db1 becomes Db1.zip.
				zipFile.AddDirectory(fullPath, directoryName);
				zipFile.Save(destination);
			}

			stopWatch.Stop();
			Logger.Write(MicrokernelLogs.BackupDatabaseZipped, new object[] { directoryName, destination, stopWatch.ElapsedMilliseconds });
		}

		private bool TryCompress(DirectoryInfo directory)
		{
			try
			{
				Compress(directory);
				return true;
			}
			catch(Exception ex)
			{
				Logger.WriteDebug(string.Format("Error while trying to compress '{0}'.", directory.Name), ex);
				return false;
			}
		}

		private void TryCompressAndDelete(DirectoryInfo directory)
		{
			var directoryName = directory.Name;

			Logger.WriteDebug("Zipping backup database [{0}]".Fmt(directoryName));
			directory.NormalizeFileAttributes();
			// A compression failure only adds a log line; the directory is removed either way.
			if(!TryCompress(directory))
			{
				Logger.WriteDebug(string.Format("Could not compress '{0}'. It will be deleted anyway.", directoryName));
			}
			TryDelete(directory);
		}

		private void CheckBackupFolder()
		{
			var backupFolder = new DirectoryInfo(BackupFolderPath);

			if (!backupFolder.Exists)
			{
				return;
			}

			// Zip files are listed before any directory is compressed, so archives created in this
			// pass are not purge candidates until a later pass.
			var files = backupFolder.GetFiles("*.zip");
			var directories = backupFolder.GetDirectories();
			var enableDatabasePurge = IsBackupPurgeEnabled;

			var sb = new StringBuilder(string.Format("Compressing {0}.", backupFolder.Name));
			if(enableDatabasePurge)
			{
				sb.Append(string.Format(" ZIP Files older than {0} day(s) will be deleted.", BackupRetention));
			}

			// Aggregate appends each entry as a tab-indented line to the same builder, so its
			// return value is not needed.
			directories.Select(GetPrintableDetails).Aggregate(sb.AppendLine().AppendLine("Directories:"), TabularAppendLine);
            files.Select(GetPrintableDetails).Aggregate(sb.AppendLine().AppendLine("ZIP files:"), TabularAppendLine);
                
			Logger.WriteDebug(sb.ToString());

			if(enableDatabasePurge)
			{
				// Old zip files are purged before directories are compressed. TryDelete catches
				// its own failures, so one locked file does not abort the pass.
				GetFilesOlderThan(files, Clock.Now, BackupRetention).Each(TryDelete);
			}

			directories.Each(TryCompressAndDelete);
		}

		private void TryCheckBackupFolder()
		{
			if(!Monitor.TryEnter(_mutex))
			{
				Logger.WriteDebug("Ignoring attempt to compress backed up databases because they're already being compressed.");
				return;
			}

			try
			{
				CheckBackupFolder();
			}
			finally
			{
				Monitor.Exit(_mutex);
			}
		}

		private ITimer GetStoppedTimer()
		{
			return Scheduler.CreateTimer("ZipBackupDatabases", TryCheckBackupFolder, Infinite);
		}

		private void Schedule()
		{
			var now = Clock.Now;
			var dueTime = GetMinimumDueTime(now, AllowedTimes);
			// The period is one day from the first due time. After scheduling at 23:30, the timer
			// fires at 05:00 each day, and 22:00 is not used until the next reschedule.
			LazyTimer.Value.Change(dueTime, TimeSpan.FromDays(1));
			Logger.WriteDebug(string.Format("Zip of corrupted databases directories is scheduled to {0}.", now + dueTime));
		}

		private void OnMicrokernelStarted()
		{
			Schedule();
		}

		private void OnTimeChanged(object sender, EventArgs eventArgs)
		{
			// A clock change before the first Schedule call is ignored; the Started handler
			// computes the due time then.
			if(!LazyTimer.IsValueCreated)
			{
				return;
			}
			Logger.WriteDebug("System clock changed. Zipping backup databases will be rescheduled.");
			Schedule();
		}
	}
}
