/*
 * Serializable device status for a bump bar, extending DeviceStatus with the last key pressed.
 */
using ZaldeVio.Contracts.PosContracts.Drivers;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.BumpBar.Models
{
    [Serializable]
    [DataContract]
    public class BumpBarStatus : DeviceStatus
    {
        [DataMember] public int LastKeyPressed { get; set; }
    }
}
