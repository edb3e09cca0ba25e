using System;
using System.Threading.Tasks;

using ZaldeVio.Contracts.Printer.Models;
using ZaldeVio.Framework.DriverContracts;

namespace ZaldeVio.Contracts.Printer
{
    /// <summary>
    /// Base class for printer device drivers.
    /// </summary>
    public abstract class PrinterDriverBase : DriverBase, IPrinterDriver
    {
        /// <summary>
        /// Occurs when [printer status changed].
        /// </summary>
        public event EventHandler<PrinterStatusChangedEventArgs> PrinterStatusChanged;

        /// <summary>
        /// Prints the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>Printer status.</returns>
        public abstract Task<PrinterStatus> PrintAsync(byte[] data);

        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <returns>Printer status.</returns>
        public abstract Task<PrinterStatus> GetStatusAsync();

        /// <summary>
        /// Called when status changes.
        /// </summary>
        /// <param name="status">The status.</param>
        protected virtual void OnPrinterStatusChanged(PrinterStatusChangedEventArgs status)
        {
            // Copy the delegate first so a handler removed on another thread between the null
            // check and the call cannot cause a NullReferenceException.
            var handler = PrinterStatusChanged;
            // With no subscribers the change is dropped silently.
            if (handler != null) handler(this, status);
        }
    }
}
