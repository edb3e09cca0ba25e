/*
 * Hands out the disk-backed file system abstraction, which the plugin and the notification factory
 * receive through an import.
 */
using System.ComponentModel.Composition;
using System.IO.Abstractions;

namespace ZaldeVio.Plugin.FileSync.Factories.FileSystemFactory
{
    [Export(typeof(IFileSystemFactory))]
    public class FileSystemFactory : IFileSystemFactory
    {
        public IFileSystem CreateNew() => new System.IO.Abstractions.FileSystem();
    }
}
