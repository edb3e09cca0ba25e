/*
 * Contract for creating a watcher over a directory path and a name filter.
 */
using System.IO.Abstractions;

namespace ZaldeVio.Plugin.FileSync.Factories.FileSystemWatcherWrapperFactory
{
    public interface IFileSystemWatcherWrapperFactory
    {
        FileSystemWatcherBase CreateNew(string path, string filter);
    }
}
