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

        /// <summary>
        /// KIOSK
        /// </summary>
        [EnumMember]
        Kiosk = 1,

        /// <summary>
        /// REGISTER
        /// </summary>
        [EnumMember]
        Register = 2
    }
}
