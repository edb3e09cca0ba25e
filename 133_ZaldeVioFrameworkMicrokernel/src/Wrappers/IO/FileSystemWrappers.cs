using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Framework.Microkernel.Wrappers.IO
{
    /// <summary>The file system calls of the kernel on the real file system.</summary>
    [Export(typeof(IFile))]
    public class FileWrapper : IFile
    {
        /// <summary>The file version of a file in the system folder, or null when it is not there.</summary>
        public Version GetSystemFileVersion(string fileName)
        {
            var path = Path.Combine(Environment.SystemDirectory, fileName);
            if (!File.Exists(path))
            {
                return null;
            }

            var info = FileVersionInfo.GetVersionInfo(path);
            return new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
        }

        public void DeleteIfExists(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public void WriteAllBytesIfNotExists(string path, byte[] bytes)
        {
            if (!File.Exists(path))
            {
                File.WriteAllBytes(path, bytes);
            }
        }

        public void WriteAllText(string path, string contents) => File.WriteAllText(path, contents);

        public FileStream Open(string path, FileMode mode) => File.Open(path, mode);

        public FileStream Open(string path, FileMode mode, FileAccess access) => File.Open(path, mode, access);

        public FileStream Open(string path, FileMode mode, FileAccess access, FileShare share) => File.Open(path, mode, access, share);

        public bool Exists(string path) => File.Exists(path);

        /// <summary>A file is locked while another holder keeps it open for writing.</summary>
        public bool IsLocked(FileInfo fileInfo)
        {
            try
            {
                using (fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }
    }

    [Serializable] // handed to plugin domains inside the resolvers
    [Export(typeof(IDirectory))]
    public class DirectoryWrapper : IDirectory
    {
        /// <summary>The first file that matches the pattern, or null.</summary>
        public string GetFilePath(string folderPath, string searchPattern, bool includeSubDirectories = true)
        {
            if (!Directory.Exists(folderPath))
            {
                return null;
            }

            return Directory.EnumerateFiles(folderPath, searchPattern, includeSubDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly).FirstOrDefault();
        }

        public IEnumerable<IDirectoryInfo> EnumerateDirectories(string folderPath)
        {
            if (!Directory.Exists(folderPath))
            {
                return Enumerable.Empty<IDirectoryInfo>();
            }

            return new DirectoryInfo(folderPath).EnumerateDirectories().Select(d => (IDirectoryInfo)new DirectoryInfoWrapper(d)).ToList();
        }

        public bool Exists(string path) => Directory.Exists(path);
    }

    public class DirectoryInfoWrapper : IDirectoryInfo
    {
        private DirectoryInfo _directoryInfo;

        public DirectoryInfoWrapper(DirectoryInfo directoryInfo)
        {
            _directoryInfo = directoryInfo;
        }

        /// <summary>Setting the name renames the folder.</summary>
        public string Name
        {
            get { return _directoryInfo.Name; }
            set
            {
                var target = Path.Combine(_directoryInfo.Parent.FullName, value);
                _directoryInfo.MoveTo(target);
                _directoryInfo = new DirectoryInfo(target);
            }
        }

        public void Delete(bool recursive) => _directoryInfo.Delete(recursive);
    }

    [Export(typeof(IFileSystemWatcherFactory))]
    public class FileSystemWatcherFactory : IFileSystemWatcherFactory
    {
        public IFileSystemWatcher CreateNew() => new FileSystemWatcherWrapper(new FileSystemWatcher());

        public IFileSystemWatcher CreateNew(string directoryPath) => new FileSystemWatcherWrapper(new FileSystemWatcher(directoryPath));

        public IFileSystemWatcher CreateNew(string directoryPath, string filter) => new FileSystemWatcherWrapper(new FileSystemWatcher(directoryPath, filter));
    }

    public class FileSystemWatcherWrapper : IFileSystemWatcher
    {
        private readonly FileSystemWatcher _watcher;

        public FileSystemWatcherWrapper(FileSystemWatcher watcher)
        {
            _watcher = watcher;
        }

        public event FileSystemEventHandler Changed { add => _watcher.Changed += value; remove => _watcher.Changed -= value; }

        public event FileSystemEventHandler Created { add => _watcher.Created += value; remove => _watcher.Created -= value; }

        public event FileSystemEventHandler Deleted { add => _watcher.Deleted += value; remove => _watcher.Deleted -= value; }

        public event RenamedEventHandler Renamed { add => _watcher.Renamed += value; remove => _watcher.Renamed -= value; }

        public void EnableRaisingEvents() => _watcher.EnableRaisingEvents = true;

        public void DisableRaisingEvents() => _watcher.EnableRaisingEvents = false;

        public void SetFileFilter(string filter) => _watcher.Filter = filter;

        public void ClearFileFilter() => _watcher.Filter = string.Empty;

        public void SetNotificationFilter(NotifyFilters notifyFilters) => _watcher.NotifyFilter = notifyFilters;

        public void ShouldIncludeSubdirectories(bool include) => _watcher.IncludeSubdirectories = include;

        public void Dispose() => _watcher.Dispose();
    }
}
