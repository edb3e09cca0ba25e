/*
 * Deletes a directory tree with everything in it, and recursively resets the attributes of a
 * directory, its files and its subdirectories to Normal.
 */
using System.IO;

namespace ZaldeVio.Framework.Persistence.Extensions
{
    public static class DirectoryInfoExtensions
    {
        public static void RecursivelyDelete(this DirectoryInfo directory)
        {
            directory.Delete(true);
        }

        public static void NormalizeFileAttributes(this DirectoryInfo directory)
        {
            // Clearing read-only flags lets Delete(true) remove files it would otherwise refuse.
            directory.Attributes = FileAttributes.Normal;
            foreach (var info in directory.GetFiles())
            {
                info.Attributes = FileAttributes.Normal;
            }
            foreach (var info in directory.GetDirectories())
            {
                NormalizeFileAttributes(info);
            }
        }
    }
}
