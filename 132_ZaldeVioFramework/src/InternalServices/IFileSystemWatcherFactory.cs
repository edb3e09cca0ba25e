/*
 * Creates watchers with no path, with a directory path, or with a path plus a file filter.
 */
namespace ZaldeVio.Framework.InternalServices
{
    public interface IFileSystemWatcherFactory
    {
        IFileSystemWatcher CreateNew();

        IFileSystemWatcher CreateNew(string directoryPath);

        IFileSystemWatcher CreateNew(string directoryPath, string filter);
    }
}
