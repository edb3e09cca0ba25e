/*
 * Exported as IFile through MEF. It opens a FileStream using the caller's path, mode, access and
 * share settings unchanged.
 */
using System.ComponentModel.Composition;
using System.IO;

namespace ZaldeVio.Plugin.ProductsDb.IO
{
    [Export(typeof(IFile))]
    public class File : IFile
    {
        public FileStream GetFileStream(string path, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
        {
            return new FileStream(path, fileMode, fileAccess, fileShare);
        }
    }
}
