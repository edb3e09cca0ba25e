/*
 * Extends DeviceStatus with a DeviceData string, serialized as a data contract member.
 */
using System;
using System.Runtime.Serialization;


using ZaldeVio.Contracts.PosContracts.Drivers;

namespace ZaldeVio.Contracts.Cashless.Models
{
    [Serializable]
    [DataContract]
    public class CashlessStatus : DeviceStatus
    {
        [DataMember]
        public string DeviceData { get; set; }
    }
}
