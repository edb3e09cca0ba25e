/*
 * Accepts everything: IsValid is true, every item path passes, and added directories are ignored;
 * its shared Instance is PluginsFinder's default.
 */
using System.IO;

namespace ZaldeVio.Framework.Microkernel.ProductSpecification {
    public class AlwaysValidProductSpecificationManager : IProductSpecificationManager {
        public static AlwaysValidProductSpecificationManager Instance { get; } = new AlwaysValidProductSpecificationManager();

        public bool IsValid { get { return true; } }

        public bool IsValidItemPath(FileSystemInfo itemInfo) {
            return true;
        }

        public void AddValidItemDirectory(DirectoryInfo itemDirectoryInfo) {

        }
    }
}
