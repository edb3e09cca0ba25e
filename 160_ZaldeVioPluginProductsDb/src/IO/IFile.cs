using System.IO;

namespace ZaldeVio.Plugin.ProductsDb.IO
{
    /// <summary>
    /// Opens file streams through an interface rather than directly.
    /// </summary>
    public interface IFile
    {
        /// <summary>
        ///     Get the file stream of a file.
        /// </summary>
        FileStream GetFileStream(string path, FileMode fileMode, FileAccess fileAccess, FileShare fileShare);
    }
}
