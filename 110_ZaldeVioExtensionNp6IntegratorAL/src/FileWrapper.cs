using System.ComponentModel.Composition;
using System.IO;

namespace ZaldeVio.Extension.Np6Integrator.ALRIDEX
{
    public interface IFile
    {
        bool Exists(string path);
    }

    /// <summary>
    /// Exported so AlridexExtension can import the file check through IFile and tests can supply
    /// another implementation.
    /// </summary>
    [Export(typeof(IFile))]
    public class FileWrapper : IFile
    {
        bool IFile.Exists(string path)
        {
            return File.Exists(path);
        }
    }
}
