/*
 * Contract for obtaining the file system abstraction used for file access.
 */
using System.IO.Abstractions;

namespace ZaldeVio.Plugin.FileSync.Factories.FileSystemFactory
{
    public interface IFileSystemFactory
    {
        IFileSystem CreateNew();
    }
}
