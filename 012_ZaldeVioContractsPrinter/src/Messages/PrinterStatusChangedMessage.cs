using ZaldeVio.Contracts.Printer.Models;

namespace ZaldeVio.Contracts.Printer.Messages
{
    /// <summary>
    /// Event Message class for when Printer status changed.
    /// </summary>
    public class PrinterStatusChangedMessage : PrinterMessageBase
    {
        /// <summary>
        /// The subtopic
        /// </summary>
        public const string Subtopic = "PrinterStatusChangedMessage";

        /// <summary>
        /// Initializes a new instance of the <see cref="PrinterStatusChangedMessage"/> class.
        /// </summary>
        /// <param name="nodeName">Name of the node.</param>
        /// <param name="logicalName">Name of the logical.</param>
        public PrinterStatusChangedMessage(string nodeName, string logicalName = null)
            : base(nodeName, Subtopic, logicalName)
        {
        }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public PrinterStatus Status { get; set; }
    }
}
