/*
 * Contract for creating a watcher on one file: the path is resolved against the data folder, and
 * changes are reported through the notifier using the given notification factory.
 */
using System.IO.Abstractions;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.FileSync.Factories.FileSyncNotificationInfoFactory;
using ZaldeVio.Plugin.FileSync.Factories.FileSystemWatcherWrapperFactory;
using ZaldeVio.Plugin.FileSync.Services;

namespace ZaldeVio.Plugin.FileSync.Factories.FileSyncWatcherWrapperFactory
{
    public interface IFileSyncWatcherWrapperFactory
    {
        IFileSyncWatcherWrapper CreateNew(string filePath, string dataFolder, INotifier notifier, ILogger logger, IFileSystem fileSystem, IFileSystemWatcherWrapperFactory fileSystemWatcherWrapperFactory, IFileSyncNotificationInfoFactory fileSyncNotificationInfoFactory);
    }
}
