namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The transaction kind.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum TransactionKind
    {
        Default = Sale,  // name used by callers built against another version
        /// <summary>
        /// The sale.
        /// </summary>
        [EnumMember]
        Sale = 0,

        GenericDiscount = Discount,  // name used by callers built against another version
        /// <summary>
        /// The discount.
        /// </summary>
        [EnumMember]
        Discount = 1,
        
        /// <summary>
        /// Other (production sourced).
        /// </summary>
        [EnumMember]
        Other = 2,

        // Further values named by callers built against another version of this enum.
        [EnumMember]
        Unknown = 3,
        [EnumMember]
        CancelFinishedSale = 4
    }
}
