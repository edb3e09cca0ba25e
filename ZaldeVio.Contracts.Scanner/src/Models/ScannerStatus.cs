using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.PosContracts.Drivers;

namespace ZaldeVio.Contracts.Scanner.Models
{
    /// <summary>
    /// DeviceData holds the scanned text, which the native scanner action takes as a string; it is the base's
    /// DeviceData (one data member, as WCF's serializer allows).
    /// </summary>
    [Serializable]
    [DataContract]
    public class ScannerStatus : DeviceStatus
    {
        public new string DeviceData
        {
            get { return (string)base.DeviceData; }
            set { base.DeviceData = value; }
        }
    }
}
