/*
 * Keeps a set of files under the data folder in step across plugin instances that share a message
 * hub. Local watch and unwatch calls update a map of per-file watchers keyed by the caller's path,
 * then broadcast notifications. Incoming notifications from other instances can start or stop
 * watchers, delete local copies or download newer copies from the sender. When the local copy is
 * newer, the handler replies instead. OnLoad must run first, because it creates the map and file
 * system that every other member uses.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using ZaldeVio.Contracts.FileSync;
using ZaldeVio.Contracts.FileSync.Enum;
using ZaldeVio.Contracts.FileSync.Extensions;
using ZaldeVio.Contracts.FileSync.Messages;
using ZaldeVio.Contracts.FileSync.Model;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.FileSync.Factories.ConcurrentDictionaryFactory;
using ZaldeVio.Plugin.FileSync.Factories.FileSyncNotificationInfoFactory;
using ZaldeVio.Plugin.FileSync.Factories.FileSyncWatcherWrapperFactory;
using ZaldeVio.Plugin.FileSync.Factories.FileSystemFactory;
using ZaldeVio.Plugin.FileSync.Factories.FileSystemWatcherWrapperFactory;
using ZaldeVio.Plugin.FileSync.Services;

namespace ZaldeVio.Plugin.FileSync
{
	[InfrastructurePlugin]
	public class FileSyncPlugin : FileSyncPluginBase
	{
		private const int DownloadBufferSize = 4096;

		/// <summary>
		/// Held by the message handlers and most public calls, so changes to the watcher map and
		/// the file work for each notification do not interleave.
		/// </summary>
		private readonly object _syncMutex = new object();

		private IFileSystem _fileSystem;
		/// <summary>
		/// Keys are paths as callers and notifications give them, not full paths, so one file
		/// written two ways gets two watchers.
		/// </summary>
		private ConcurrentDictionary<string, IFileSyncWatcherWrapper> _fileSyncWatcherWrappers;

		[Import]
		public ILogger Logger { get; set; }

		[Import]
		public INotifier Notifier { get; set; }

		[Import]
		public IMessageHub MessageHub { get; set; }

		[Import]
		public IPluginContext PluginContext { get; set; }

		[Import]
		public IServiceRouting ServiceRouting { get; set; }

		[Import]
		public ISystemProperties SystemProperties { get; set; }

		[Import]
		public IFileSystemFactory FileSystemFactory { get; set; }

		[Import]
		public IConcurrentDictionaryFactory ConcurrentDictionaryFactory { get; set; }

		[Import]
		public IFileSyncWatcherWrapperFactory FileSyncWatcherWrapperFactory { get; set; }

		[Import]
		public IFileSystemWatcherWrapperFactory FileSystemWatcherWrapperFactory { get; set; }

		[Import]
		public IFileSyncNotificationInfoFactory FileSyncNotificationInfoFactory { get; set; }

		[Import]
		public IFileSync FileSync { get; set; }

		#region

		/// <summary>
		/// Answers a peer that has just started by sending it one Watch record per watched path,
		/// addressed only to that peer. The peer then watches the same files and compares write
		/// times. Nothing is sent when no files are watched.
		/// </summary>
		private void HandleFileSyncCatchUpMessage(FileSyncCatchUpMessage message)
		{
			lock (_syncMutex)
			{
				Logger.WriteDebug($"HandleFileSyncCatchUpMessage in {PluginContext.InstanceName} sent from {message.InstanceName}");

				var infos =
					_fileSyncWatcherWrappers.Select(e =>
								FileSyncNotificationInfoFactory.CreateNew(e.Key, FileSyncActions.Watch))
						.ToList();

				if (infos.Any())
				{
					Notifier.Notify(infos, message.InstanceName);
				}
			}
		}

		/// <summary>
		/// Handles each record in order. A record whose path resolves outside the data folder is
		/// skipped, and UnWatch stops the local watcher. Any other action first makes sure a
		/// watcher exists. Delete then removes the local file. A missing or older local file is
		/// downloaded from the sender, and a newer local file is queued to be reported back. Equal
		/// times do nothing. All replies go back to the sender in one message.
		/// </summary>
		private void HandleFileSyncNotificationMessage(FileSyncNotificationMessage message)
		{
			lock (_syncMutex)
			{
				Logger.WriteDebug($"HandleFileSyncNotificationMessage in {PluginContext.InstanceName} sent from {message.OriginInstanceName}");

				var notificationInfos = new List<FileSyncNotificationInfo>();

				foreach (FileSyncNotificationInfo fileSyncNotificationInfo in message.Infos)
				{
					Logger.WriteDebug(
						$"Synchronizing {fileSyncNotificationInfo.FilePath} - {fileSyncNotificationInfo.Action}.");

					string dataFolder = SystemProperties.Get(DefaultSystemProperties.DataFolder);
					string fullPath = fileSyncNotificationInfo.FilePath.CalculateFullPath(dataFolder);

					if (!IsInsideDataFolder(fullPath, dataFolder))
					{
						Logger.WriteDebug(
							$"Ignoring {fileSyncNotificationInfo.FilePath}, it is outside of the data folder.");

						continue;
					}

					if (fileSyncNotificationInfo.Action == FileSyncActions.UnWatch)
					{
						StopWatchFile(fileSyncNotificationInfo.FilePath);

						continue;
					}

					// The watcher exists before the file is touched, so later local edits are
					// reported; the sync methods pause it so this instance's own writes do not
					// echo back.
					StartWatchFile(fileSyncNotificationInfo.FilePath);

					IFileInfo fileInfo =
						_fileSystem.FileInfo.FromFileName(fullPath);

					if (fileSyncNotificationInfo.Action == FileSyncActions.Delete)
					{
						SyncDeleteFile(fileSyncNotificationInfo, fileInfo);

						continue;
					}

					// A missing local file always downloads. A null notified time makes the
					// comparison false, so an existing file falls through to the next check.
					if (!fileInfo.Exists ||
					    (fileInfo.LastWriteTimeUtc < fileSyncNotificationInfo.LastWriteTimeUtc))
					{
						SyncDownloadFile(message, fileSyncNotificationInfo, fileInfo);

						continue;
					}

					// Here a null notified time counts as DateTime.MinValue, so an existing file
					// wins. Example: local 10:05 against notified 10:00 sends back a Watch record
					// carrying 10:05.
					if (fileInfo.LastWriteTimeUtc > fileSyncNotificationInfo.LastWriteTimeUtc
						.GetValueOrDefault(DateTime.MinValue))
					{
						Logger.WriteDebug(
							$"The {fileSyncNotificationInfo.FilePath} is newer than the notified, notifing back with the updated information.");

						notificationInfos.Add(new FileSyncNotificationInfo
						{
							FilePath = fileSyncNotificationInfo.FilePath,
							LastWriteTimeUtc = fileInfo.LastWriteTimeUtc,
							Action = FileSyncActions.Watch
						});
					}
				}

				if (notificationInfos.Any())
				{
					Notifier.Notify(notificationInfos, message.OriginInstanceName);
				}
			}
		}

		/// <summary>
		/// Copies the file from the sending instance over the local copy, then sets the local write
		/// time to the notified one so the two copies compare equal. It returns before opening a
		/// stream when the notified time is null.
		/// </summary>
		private void SyncDownloadFile(FileSyncNotificationMessage message,
			FileSyncNotificationInfo fileSyncNotificationInfo,
			IFileInfo fileInfo)
		{
			var downloadFileSync = ServiceRouting.OnInstance(FileSync, message.OriginInstanceName);

			Logger.WriteDebug($"Downloading {fileSyncNotificationInfo.FilePath} from {message.OriginInstanceName}.");

			if (fileSyncNotificationInfo.LastWriteTimeUtc == null)
			{
				return;
			}

			using (Stream inputStream = downloadFileSync.DownloadFile(fileSyncNotificationInfo.FilePath))
			{
				try
				{
					PauseWatching(fileSyncNotificationInfo.FilePath);

					// OpenOrCreate keeps the old bytes, so the position reset and SetLength
					// truncate the file to the downloaded length. Example: a 10000-byte file
					// receiving 6000 bytes, read as 4096 then 1904, ends at 6000.
					using (var outputFileStream = new FileStream(fileInfo.FullName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None))
					{
						var buffer = new byte[DownloadBufferSize];
						int bytesRead;
						long length = 0;

						outputFileStream.Position = 0;

						while ((bytesRead = inputStream.Read(buffer, 0, DownloadBufferSize)) > 0)
						{
							outputFileStream.Write(buffer, 0, bytesRead);

							length += bytesRead;
						}

						outputFileStream.SetLength(length);
						outputFileStream.Flush();
						outputFileStream.Close();
					}

					_fileSystem.File.SetLastWriteTimeUtc(fileInfo.FullName, fileSyncNotificationInfo.LastWriteTimeUtc.Value);
				}
				finally
				{
					// Runs in finally, so a failed download does not leave the watcher paused.
					ResumeWatching(fileSyncNotificationInfo.FilePath);

					inputStream.Close();
				}
			}
		}


		/// <summary>
		/// Compares normalised full paths case-insensitively. A trailing separator is added to the
		/// base so that "data2" does not match "data", and ".." segments are resolved first. An
		/// empty data folder means the current directory.
		/// </summary>
		private static bool IsInsideDataFolder(string fullPath, string dataFolder)
		{
			string basePath = Path.GetFullPath(string.IsNullOrEmpty(dataFolder) ? "." : dataFolder);

			if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				basePath += Path.DirectorySeparatorChar;
			}

			return Path.GetFullPath(fullPath).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Deletes the local copy while the watcher is paused; a file that is already absent is
		/// left alone.
		/// </summary>
		private void SyncDeleteFile(FileSyncNotificationInfo fileSyncNotificationInfo, IFileInfo fileInfo)
		{
			Logger.WriteDebug($"Deleting {fileSyncNotificationInfo.FilePath}.");

			PauseWatching(fileSyncNotificationInfo.FilePath);

			try
			{
				if (fileInfo.Exists)
				{
					fileInfo.Delete();

					// Exists is cached, so it is read again after the delete.
					fileInfo.Refresh();

					if (!fileInfo.Exists)
					{
						Logger.WriteDebug($"{fileSyncNotificationInfo.FilePath} deleted.");
					}
				}
			}
			finally
			{
				ResumeWatching(fileSyncNotificationInfo.FilePath);
			}
		}

		#endregion

		#region FileSync

		/// <summary>
		/// Pause and Resume look up the watcher by the same path key and ignore a path with no
		/// watcher.
		/// </summary>
		private void PauseWatching(string filePath)
		{
			_fileSyncWatcherWrappers.TryGetValue(filePath, out IFileSyncWatcherWrapper current);

			if (current != null)
			{
				current.Pause();
			}
		}

		private void ResumeWatching(string filePath)
		{
			_fileSyncWatcherWrappers.TryGetValue(filePath, out IFileSyncWatcherWrapper current);

			if (current != null)
			{
				current.Resume();
			}
		}


		/// <summary>
		/// Creates a watcher only for a new key; repeated calls keep the first watcher unchanged.
		/// </summary>
		private void StartWatchFile(string filePath)
		{
			_fileSyncWatcherWrappers.AddOrUpdate(filePath,
				key => FileSyncWatcherWrapperFactory.CreateNew(
					filePath, SystemProperties.Get(DefaultSystemProperties.DataFolder),
					Notifier, Logger, _fileSystem, FileSystemWatcherWrapperFactory, FileSyncNotificationInfoFactory),
				(key, oldValue) => oldValue);
		}

		/// <summary>
		/// Removes the watcher and disposes it, which stops its events; an unknown path does
		/// nothing.
		/// </summary>
		private void StopWatchFile(string filePath)
		{
			if (_fileSyncWatcherWrappers.TryRemove(filePath, out IFileSyncWatcherWrapper removed))
			{
				removed?.Dispose();
			}
		}
		#endregion

		#region Plugin

		/// <summary>
		/// Subscribes to catch-up and notification messages, with conditions that drop messages
		/// this instance sent itself. Notifications must also be addressed to no one or to this
		/// instance.
		/// </summary>
		public override void OnLoad()
		{
			lock (_syncMutex)
			{
				_fileSyncWatcherWrappers = ConcurrentDictionaryFactory.CreateNew<string, IFileSyncWatcherWrapper>();
			}

			_fileSystem = FileSystemFactory.CreateNew();
			
			string catchUpConditions = $"{{ \"InstanceName\" : {{ \"$not\" : \"{PluginContext.InstanceName}\" }}}}";
			
			MessageHub.Subscribe<FileSyncCatchUpMessage>("FileSyncCatchUp", catchUpConditions,
				HandleFileSyncCatchUpMessage);

			// Destination null or empty means a broadcast, and this instance's name means a direct
			// reply.
			string notificationConditions =
				$"{{ \"OriginInstanceName\" : {{ \"$not\" : \"{PluginContext.InstanceName}\" }}, \"DestinationInstanceName\" : [null, \"\", \"{PluginContext.InstanceName}\"] }}";

			MessageHub.Subscribe<FileSyncNotificationMessage>("FileSyncNotification", notificationConditions,
				HandleFileSyncNotificationMessage);
		}

		/// <summary>
		/// Asks the other instances to report their watched files; their replies arrive as
		/// notifications.
		/// </summary>
		public override void OnStart()
		{
			Notifier.CatchUp();
		}

		public override void OnStop()
		{
			Dispose();
		}

		#endregion

		#region Sign

		/// <summary>
		/// Watches locally, then broadcasts Watch so other instances watch and compare the file.
		/// </summary>
		public override void WatchFile(string filePath)
		{
			lock (_syncMutex)
			{
				StartWatchFile(filePath);

				Notifier.Notify(FileSyncNotificationInfoFactory.CreateNew(filePath, FileSyncActions.Watch));
			}
		}

		/// <summary>
		/// Batch form of WatchFile: an empty array still publishes a message with no records.
		/// </summary>
		public override void WatchFiles(string[] filePaths)
		{
			lock (_syncMutex)
			{
				var infos = new List<FileSyncNotificationInfo>();

				foreach (string filePath in filePaths)
				{
					StartWatchFile(filePath);

					infos.Add(FileSyncNotificationInfoFactory.CreateNew(filePath, FileSyncActions.Watch));
				}

				Notifier.Notify(infos);
			}
		}

		/// <summary>
		/// Stops the local watcher and broadcasts UnWatch; receivers stop watching but keep their
		/// files.
		/// </summary>
		public override void UnwatchFile(string filePath)
		{
			lock (_syncMutex)
			{
				StopWatchFile(filePath);

				Notifier.Notify(FileSyncNotificationInfoFactory.CreateNew(filePath, FileSyncActions.UnWatch));
			}
		}

		public override void UnwatchFiles(string[] filePaths)
		{
			var infos = new List<FileSyncNotificationInfo>();

			foreach (string filePath in filePaths)
			{
				StopWatchFile(filePath);

				infos.Add(FileSyncNotificationInfoFactory.CreateNew(filePath, FileSyncActions.UnWatch));
			}

			Notifier.Notify(infos);
		}

		/// <summary>
		/// Serves a peer's download for watched paths only and throws FileNotFoundException for any
		/// other path. It returns null when the file is gone, and the caller disposes the stream.
		/// </summary>
		public override Stream DownloadFile(string filePath)
		{
			lock (_syncMutex)
			{
				if (!_fileSyncWatcherWrappers.ContainsKey(filePath))
				{
					throw new FileNotFoundException($"The file {filePath} is not being watched.");
				}
			}

			IFileInfo fileInfo =
				_fileSystem.FileInfo.FromFileName(filePath.CalculateFullPath(SystemProperties.Get(DefaultSystemProperties.DataFolder)));

			return (fileInfo.Exists) ? fileInfo.OpenRead() : null;
		}

		#endregion

		public override void Dispose()
		{
			foreach (string filePath in _fileSyncWatcherWrappers.Keys)
			{
				StopWatchFile(filePath);
			}
		}
	}
}
