using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.PosContracts.Drivers;

namespace ZaldeVio.Contracts.Scanner.Models
{
    /// <summary>
    /// DeviceData holds the scanned text, which the native scanner action takes as a string.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ScannerStatus : DeviceStatus
    {
        [DataMember]
        public new string DeviceData { get; set; }
    }
}
