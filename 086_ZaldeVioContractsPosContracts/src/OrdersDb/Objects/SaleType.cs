namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Numeric definition of a Sale's type.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum SaleType
    {
        Eat = EatIn,  // name used by callers built against another version
        /// <summary>
        /// Service type for eat-in order - stock 92.
        /// </summary>
        [EnumMember]
        EatIn = 0,
        Dinein = EatIn,  // name used by callers built against another version

        /// <summary>
        /// Service type for take-out order - stock 91.
        /// </summary>
        [EnumMember]
        TakeOut = 1,

        /// <summary>
        /// Service type for other pink tendering screen setup.
        /// </summary>
        [EnumMember]
        Other = 2,

        // Further values named by callers built against another version of this enum.
        [EnumMember]
        Delivery = 3,
        [EnumMember]
        TableService = 4,
        [EnumMember]
        Pos = 5,
        [EnumMember]
        KioskPos = 6,
        [EnumMember]
        Web = 7
    }
}
