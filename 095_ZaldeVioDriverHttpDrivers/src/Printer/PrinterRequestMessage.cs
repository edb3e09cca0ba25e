using ZaldeVio.Driver.HttpDrivers.Model;

namespace ZaldeVio.Driver.HttpDrivers.Printer
{
    /// <summary>
    /// Request sent on the printer topic; the API string picks the operation, such as "Print" or
    /// "GetStatus".
    /// </summary>
    public class PrinterRequestMessage : DeviceRequestMessage
    {
        /// <summary>
        /// The printer device topic
        /// </summary>
        public const string PrinterDeviceTopic = "PrinterDevice";

        /// <summary>
        /// Initializes a new instance of the <see cref="PrinterRequestMessage"/> class.
        /// </summary>
        /// <param name="api">The API.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <param name="logicalName">Name of the logical.</param>
        public PrinterRequestMessage(string api, string nodeName, string logicalName = null) : base(PrinterDeviceTopic, api, nodeName, logicalName)
        {
        }
    }
}
