using System;
using System.Threading.Tasks;

using ZaldeVio.Contracts.Printer.Models;
using ZaldeVio.Framework.DriverContracts;

namespace ZaldeVio.Contracts.Printer
{
    /// <summary>
    /// Interface for Printer driver.
    /// </summary>
    public interface IPrinterDriver : IDriver
    {
        /// <summary>
        /// Occurs when [printer status changed].
        /// </summary>
        event EventHandler<PrinterStatusChangedEventArgs> PrinterStatusChanged;

        /// <summary>
        /// Requests the Printer asynchronously to print the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>Status of the operation.</returns>
        Task<PrinterStatus> PrintAsync(byte[] data);

        /// <summary>
        /// Requests the Printer asynchronously to get the Status.
        /// </summary>
        /// <returns>Status of the operation.</returns>
        Task<PrinterStatus> GetStatusAsync();
    }
}
