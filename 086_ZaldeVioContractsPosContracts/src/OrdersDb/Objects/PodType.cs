namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Numeric value of the pod type.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum PodType
    {
        /// <summary>
        /// Front counter pod type.
        /// </summary>
        [EnumMember]
        FrontCounter = 0,

        /// <summary>
        /// Drive through pod type.
        /// </summary>
        [EnumMember]
        DriveThrough = 1,

        /// <summary>
        /// Walk thru only pod type.
        /// </summary>
        [EnumMember]
        WalkThrough = 2,

        /// <summary>
        /// Delivery only pod type.
        /// </summary>
        [EnumMember]
        Delivery = 3,

        /// <summary>
        /// Cold Kiosk only pod type.
        /// </summary>
        [EnumMember]
        ColdKiosk = 4,

        /// <summary>
        /// GalveRel only pod type.
        /// </summary>
        [EnumMember]
        GalveRel = 5,

        /// <summary>
        /// Value 6, formerly MICU: no longer supported.
        /// </summary>
        [EnumMember]
        ObviRio = 6,

        /// <summary>
        /// Cold Drink Kiosk only pod type.
        /// </summary>
        [EnumMember]
        ColdKioskDrink = 7,

        /// <summary>
        /// CSO only pod type.
        /// </summary>
        [EnumMember]
        Cso = 8,

        /// <summary>
        /// Hot CSO only pod type.
        /// </summary>
        [EnumMember]
        Hot = 9,

        /// <summary>
        /// Value 10, formerly TSC: no longer supported.
        /// </summary>
        [EnumMember]
        Tss = 10,

        /// <summary>
        /// Local production area only pod type.
        /// </summary>
        [EnumMember]
        Local = 11,

        /// <summary>
        /// Rps production area only pod type.
        /// </summary>
        [EnumMember]
        Rps = 12,

        /// <summary>
        /// LORREVEX pod type.
        /// </summary>
        [EnumMember]
        Lorrevex = 20,

        /// <summary>
        /// Chipotle pod type.
        /// </summary>
        [EnumMember]
        Chipotle = 21,

        /// <summary>
        /// PrideNex pod type.
        /// </summary>
        [EnumMember]
        PrideNex = 22,

        /// <summary>
        /// Donato's pod type.
        /// </summary>
        [EnumMember]
        Zenlelia = 23,

        /// <summary>
        /// Pickup pod type.
        /// </summary>
        [EnumMember]
        Pickup = 24
    }
}
