namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The tender kind.
    /// </summary>
    [DataContract]
    public enum TenderKind
    {
        /// <summary>
        /// The payment.
        /// </summary>
        [EnumMember]
        Payment = 0,

        /// <summary>
        /// The discount.
        /// </summary>
        [EnumMember]
        Discount = 1,

        /// <summary>
        /// The crew meal.
        /// </summary>
        [EnumMember]
        CrewMeal = 2,

        /// <summary>
        /// The manager meal.
        /// </summary>
        [EnumMember]
        ManagerMeal = 3,

        /// <summary>
        /// The change.
        /// </summary>
        [EnumMember]
        Change = 4,

        /// <summary>
        /// The change kept.
        /// </summary>
        [EnumMember]
        ChangeKept = 5,

        /// <summary>
        /// The returned tender.
        /// </summary>
        [EnumMember]
        ReturnedTender = 6,

        /// <summary>
        /// The comment.
        /// </summary>
        [EnumMember]
        Comment = 7,

        /// <summary>
        /// The discount coupon.
        /// </summary>
        [EnumMember]
        DiscountCoupon = 8,

        /// <summary>
        /// The original payment.
        /// </summary>
        [EnumMember]
        OriginalPayment = 9
    }
}
