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
        /// <summary>
        /// Service type for eat-in order - stock 92.
        /// </summary>
        [EnumMember]
        EatIn = 0,

        /// <summary>
        /// Service type for take-out order - stock 91.
        /// </summary>
        [EnumMember]
        TakeOut = 1,

        /// <summary>
        /// Service type for other pink tendering screen setup.
        /// </summary>
        [EnumMember]
        Other = 2
    }
}
