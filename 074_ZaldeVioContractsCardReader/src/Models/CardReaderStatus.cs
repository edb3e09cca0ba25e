/*
 * Serializable data-contract status for a card reader, extending DeviceStatus with an enabled
 * flag, a timeout and three track contents, each carried as a Base64 string.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.PosContracts.Drivers;

namespace ZaldeVio.Contracts.CardReader.Models
{
    [Serializable]
    [DataContract]
    public class CardReaderStatus : DeviceStatus
    {
        [DataMember]
        public bool Enabled { get; set; }
        [DataMember]
        public string Track1Base64 { get; set; }
        [DataMember]
        public string Track2Base64 { get; set; }
        [DataMember]
        public string Track3Base64 { get; set; }
        [DataMember]
        public int Timeout { get; set; }
    }
}
