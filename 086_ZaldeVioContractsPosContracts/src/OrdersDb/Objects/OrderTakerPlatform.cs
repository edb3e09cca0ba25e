namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Platform
    /// </summary>
    [Serializable]
    [DataContract]
    public enum OrderTakerPlatform
    {
        /// <summary>
        /// HHOT
        /// </summary>
        [EnumMember]
        Hhot = 0,
        Tablet = Hhot,  // name used by callers built against another version

        /// <summary>
        /// KIOSK
        /// </summary>
        [EnumMember]
        Kiosk = 1,

        MobilePos = Register,  // name used by callers built against another version
        /// <summary>
        /// REGISTER
        /// </summary>
        [EnumMember]
        Register = 2,

        // Further values named by callers built against another version of this enum.
        [EnumMember]
        Pos = 3
    }
}
