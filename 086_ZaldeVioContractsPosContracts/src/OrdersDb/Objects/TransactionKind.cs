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
        /// <summary>
        /// The sale.
        /// </summary>
        [EnumMember]
        Sale = 0,

        /// <summary>
        /// The discount.
        /// </summary>
        [EnumMember]
        Discount = 1,
        
        /// <summary>
        /// Other (production sourced).
        /// </summary>
        [EnumMember]
        Other = 2
    }
}
