/*
 * Watches one file and publishes a Create, Modify or Delete record whenever the file system
 * reports that event for it. Because watchers work on directories, it watches the file's parent
 * directory filtered by the file's name. Events start in the constructor. The plugin switches them
 * off with Pause and back on with Resume around its own writes. Dispose turns events off and
 * unhooks the handlers before releasing the watcher.
 */
using System.IO;
using System.IO.Abstractions;
using ZaldeVio.Contracts.FileSync.Enum;
using ZaldeVio.Contracts.FileSync.Extensions;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.FileSync.Factories.FileSyncNotificationInfoFactory;
using ZaldeVio.Plugin.FileSync.Factories.FileSyncWatcherWrapperFactory;
using ZaldeVio.Plugin.FileSync.Factories.FileSystemWatcherWrapperFactory;
using ZaldeVio.Plugin.FileSync.Services;

namespace ZaldeVio.Plugin.FileSync
{
    public class FileSyncWatcherWrapper : IFileSyncWatcherWrapper
    {
        private readonly ILogger _logger;
        private readonly INotifier _notifier;
        private readonly FileSystemWatcherBase _watcher;
        /// <summary>
        /// The path exactly as given, not resolved, so the published records match the key that
        /// peers use.
        /// </summary>
        private readonly string _filePath;
        private readonly IFileSyncNotificationInfoFactory _fileSyncNotificationInfoFactory;

        public FileSyncWatcherWrapper(string filePath, string dataFolder, INotifier notifier, ILogger logger, IFileSystem fileSystem, IFileSystemWatcherWrapperFactory fileSystemWatcherWrapperFactory, IFileSyncNotificationInfoFactory fileSyncNotificationInfoFactory)
        {
            _filePath = filePath;
            _notifier = notifier;
            _logger = logger;
            _fileSyncNotificationInfoFactory = fileSyncNotificationInfoFactory;

            IFileInfo fileInfo = fileSystem.FileInfo.FromFileName(filePath.CalculateFullPath(dataFolder));

            _watcher = fileSystemWatcherWrapperFactory.CreateNew(fileInfo.Directory?.FullName, fileInfo.Name);

            _watcher.Created += HandleFileCreated;
            _watcher.Changed += HandleFileChanged;
            _watcher.Deleted += HandleFileDeleted;

            _watcher.EnableRaisingEvents = true;

            _logger.WriteDebug($"Watching the file {filePath} at folder {fileInfo.Directory?.FullName}");
        }

        /// <summary>
        /// Each handler reads the current write time through the factory, so a Delete record for a
        /// file that is gone carries null.
        /// </summary>
        private void HandleFileCreated(object sender, FileSystemEventArgs e)
        {
            _logger.WriteDebug($"File {_filePath} created.");

            _notifier.Notify(_fileSyncNotificationInfoFactory.CreateNew(_filePath, FileSyncActions.Create));
        }

        private void HandleFileChanged(object sender, FileSystemEventArgs e)
        {
            _logger.WriteDebug($"File {_filePath} changed.");

            _notifier.Notify(_fileSyncNotificationInfoFactory.CreateNew(_filePath, FileSyncActions.Modify));
        }

        private void HandleFileDeleted(object sender, FileSystemEventArgs e)
        {
            _logger.WriteDebug($"File {_filePath} deleted.");

            _notifier.Notify(_fileSyncNotificationInfoFactory.CreateNew(_filePath, FileSyncActions.Delete));
        }

        /// <summary>
        /// Changes made while events are off are not reported later on Resume.
        /// </summary>
        public void Pause()
        {
            _logger.WriteDebug($"Paused watching for changes in file {_filePath}");

            _watcher.EnableRaisingEvents = false;
        }

        public void Resume()
        {
            _logger.WriteDebug($"Resumed watching for changes in file {_filePath}");

            _watcher.EnableRaisingEvents = true;
        }

        public void Dispose()
        {
            _watcher.EnableRaisingEvents = false;

            _watcher.Changed -= HandleFileChanged;
            _watcher.Created -= HandleFileCreated;
            _watcher.Deleted -= HandleFileDeleted;

            _watcher.Dispose();
        }
    }
}
