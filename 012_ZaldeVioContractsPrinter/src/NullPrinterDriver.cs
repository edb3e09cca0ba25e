namespace ZaldeVio.Contracts.Printer
{
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;

    using ZaldeVio.Framework.Logging;

    /// <summary>
    /// Device driver for Null.
    /// </summary>
    public class NullPrinterDriver : PrinterDriverBase
    {
        /// <summary>
        /// A default-constructed status has Status equal to PrinterStates.Idle (0), so every call
        /// reports an idle printer.
        /// </summary>
        private static readonly Models.PrinterStatus NullPrinterStatus = new Models.PrinterStatus();

        /// <summary>
        /// One completed task is shared by all calls; callers get the same status instance, so
        /// changes made to it are seen by every later caller.
        /// </summary>
        private static readonly Task<Models.PrinterStatus> ResolvedTask
            = TaskEx.FromResult(NullPrinterStatus);

        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        [Import]
        internal ILogger Logger { get; set; }

        /// <summary>
        /// Opens the device.
        /// </summary>
        public override void OpenDevice()
        {
            // Logger is set by MEF import; calling this before composition throws a
            // NullReferenceException.
            Logger.WriteDebug("Null Object for Printer, without any functionality, has been loaded.");
        }

        /// <summary>
        /// Sends a raw data to the printer.
        /// </summary>
        /// <param name="data">The data to print.</param>
        /// <returns>
        /// Status of the operation.
        /// </returns>
        public override Task<Models.PrinterStatus> PrintAsync(byte[] data)
        {
            // The data is ignored, including null, and nothing is printed.
            return ResolvedTask;
        }

        /// <summary>
        /// Gets the status of the printer.
        /// </summary>
        /// <returns>Status of the printer.</returns>
        public override Task<Models.PrinterStatus> GetStatusAsync()
        {
            return ResolvedTask;
        }
    }
}
