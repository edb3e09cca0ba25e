/*
 * Serializable device status extended with whether the cash drawer is open.
 */
namespace ZaldeVio.Contracts.PosContracts.CashDrawer.Models
{
    using System;
    using System.Runtime.Serialization;
    using Drivers;

    [DataContract, Serializable]
    public class CashDrawerStatus : DeviceStatus, IEquatable<CashDrawerStatus>
    {
        [DataMember]
        public bool Opened { get; set; }

        public bool Equals(CashDrawerStatus other)
        {
            // Equality looks only at Opened; the object cast makes the null check a reference
            // test.
            return (object)other != null && Opened == other.Opened;
        }
    }
}
