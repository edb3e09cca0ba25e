/*
 * Reports whether the product specification is valid, checks file system item paths, and adds
 * valid item directories.
 */
using System.IO;
using ZaldeVio.Lib.BuildSpecification.Models;

namespace ZaldeVio.Framework.Microkernel.ProductSpecification
{
    public interface IProductSpecificationManager
    {
        bool IsValid { get; }
        bool IsValidItemPath(FileSystemInfo itemInfo);
        void AddValidItemDirectory(DirectoryInfo itemDirectoryInfo);
    }
}
