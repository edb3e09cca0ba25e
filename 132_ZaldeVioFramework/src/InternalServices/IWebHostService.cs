/*
 * Opens the web host and registers resource assemblies by name.
 */
namespace ZaldeVio.Framework.InternalServices
{
    public interface IWebHostService
    {
        void Open();

        /// <summary>
        /// Calling this overload produces an Obsolete compile warning, not an error.
        /// </summary>
        [System.Obsolete("Open without parameter should be used instead in order to ensure the URL format convention.")]
        void Open(string siteName);

        void RegisterResourceAssembly(string assemblyName);
    }
}
