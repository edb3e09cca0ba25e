namespace ZaldeVio.Framework.Microkernel.MiniDump
{
    /// <summary>
    /// CLR Dump
    /// </summary>
    public interface IClrDump
    {
        /// <summary>
        /// Registers the filter.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="dumpType">Type of the dump.</param>
        /// <returns>
        ///   <c>true</c> if [registers the filter] [using the specified file name]; otherwise, <c>false</c>.
        /// </returns>
        bool RegisterFilter(string fileName, int dumpType);
    }
}
