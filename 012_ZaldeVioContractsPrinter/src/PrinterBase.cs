using ZaldeVio.Contracts.Printer.Models;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.Printer
{
    /// <summary>
    /// Base class for printer services.
    /// </summary>
    public abstract class PrinterBase : ServiceBase, IPrinter
    {
        /// <summary>
        /// Prints the specified text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>Printer status.</returns>
        public abstract PrinterStatus PrintText(string text);

        /// <summary>
        /// Prints the binary.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>Printer status.</returns>
        public abstract PrinterStatus PrintBinary(byte[] data);

        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <returns>Printer status.</returns>
        public abstract PrinterStatus GetStatus();
    }
}
