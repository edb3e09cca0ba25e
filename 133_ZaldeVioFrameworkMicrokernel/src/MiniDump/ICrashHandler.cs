namespace ZaldeVio.Framework.Microkernel.MiniDump
{
    /// <summary>
    /// InstallUnhandledExceptionFilter returns false when the filter could not be installed.
    /// </summary>
    public interface ICrashHandler
    {
        /// <summary>
        /// Installs the unhandled exception filter.
        /// </summary>
        /// <param name="outputDumpFolder">The output folder.</param>
        /// <returns><c>true</c> if OK; <c>false</c> if failed</returns>
        bool InstallUnhandledExceptionFilter(string outputDumpFolder);
    }
}
