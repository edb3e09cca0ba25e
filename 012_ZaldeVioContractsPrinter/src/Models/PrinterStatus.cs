using System;
using System.Runtime.Serialization;

using ZaldeVio.Contracts.PosContracts.Drivers;

namespace ZaldeVio.Contracts.Printer.Models
{
    /// <summary>
    /// Status information of the printer driver.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PrinterStatus : DeviceStatus
    {
        /// <summary>
        /// Gets or sets the status of the driver.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        [DataMember]
        public PrinterStates Status { get; set; }
    }
}
