/*
 * Disposable file watcher whose four events use the System.IO handler types; its methods
 * correspond to FileSystemWatcher's EnableRaisingEvents, Filter, NotifyFilter and
 * IncludeSubdirectories properties.
 */
namespace ZaldeVio.Framework.InternalServices
{
    using System;
    using System.IO;

    public interface IFileSystemWatcher : IDisposable
    {
        event FileSystemEventHandler Changed;

        event FileSystemEventHandler Created;

        event FileSystemEventHandler Deleted;

        event RenamedEventHandler Renamed;

        void EnableRaisingEvents();

        void DisableRaisingEvents();

        void SetFileFilter(string filter);

        void ClearFileFilter();

        void SetNotificationFilter(NotifyFilters notifyFilters);

        void ShouldIncludeSubdirectories(bool include);
    }
}
