using System;

namespace ZaldeVio.Contracts.Printer.Models
{
    /// <summary>
    /// Argument class for status changed in printer driver.
    /// </summary>
    public class PrinterStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public PrinterStatus Status { get; set; }
    }
}
