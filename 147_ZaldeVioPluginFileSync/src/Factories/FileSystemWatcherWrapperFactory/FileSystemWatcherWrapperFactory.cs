/*
 * Wraps a real file system watcher on one directory and file-name filter behind the abstract
 * watcher type that the per-file watchers use.
 */
using System.ComponentModel.Composition;
using System.IO.Abstractions;

namespace ZaldeVio.Plugin.FileSync.Factories.FileSystemWatcherWrapperFactory
{
    [Export(typeof(IFileSystemWatcherWrapperFactory))]
    public class FileSystemWatcherWrapperFactory : IFileSystemWatcherWrapperFactory
    {
        public FileSystemWatcherBase CreateNew(string path, string filter) =>
            new FileSystemWatcherWrapper(path, filter);
    }
}
