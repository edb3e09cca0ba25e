/*
 * Wraps directory access: finding a file path by search pattern, including subdirectories by
 * default, listing directories and checking existence.
 */
using System.Collections.Generic;

namespace ZaldeVio.Framework.Microkernel.Wrappers.IO
{
    public interface IDirectory
    {
        string GetFilePath(string folderPath, string searchPattern, bool includeSubDirectories = true);
        IEnumerable<IDirectoryInfo> EnumerateDirectories(string folderPath);
        bool Exists(string path);
    }
}
