using System;
using System.IO;
using System.Xml.Linq;
using ZaldeVio.Plugin.ProductsDb.Functional;
using ZaldeVio.Plugin.ProductsDb.IO;

namespace ZaldeVio.Plugin.ProductsDb.Extensions
{
    /// <summary>
    /// Contains helper extension methods for the <see cref="IFile"/> interface.
    /// </summary>
    static class FileExtensions
    {
        /// <summary>
        /// Attempts to read the file as a <see cref="XElement"/> that is the root element.
        /// </summary>
        /// <param name="file">The <see cref="IFile"/> instance that can read the file.</param>
        /// <param name="path">The path to the file, that can be read using <see cref="XElement.Load(string)"/> method.</param>
        /// <returns>If the read operation has completed successfully, the root <see cref="XElement"/> that was loaded from the file is returned as an <c>xml</c> element;
        /// otherwise an <see cref="Exception"/> that occured during reading.</returns>
        public static Either<XElement, Exception> TryReadAsXml(this IFile file, string path)
        {
            // Every failure, including a missing file or malformed XML, comes back as the
            // Exception side of the result instead of being thrown.
            try
            {
                using (var fileStream = file.GetFileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // The stream is closed when the using block ends, but the loaded tree does not
                    // depend on it.
                    return XElement.Load(fileStream);
                }
            }
            catch (Exception executionException)
            {
                return executionException;
            }
        }
    }
}
