namespace PromotionEngine.Core
{
    /// <summary>
    /// Values are numbered implicitly from zero in declaration order, so None is zero and is the
    /// default for an unset field. New causes should go before Other rather than at the end, or
    /// else Other stops being the last value. Inserting anywhere else shifts the numbers of every
    /// later cause, which changes what any stored or transmitted value means.
    /// </summary>
    public enum PromotionRejectionCause
    {  /// <summary>
       /// A value indicating that no rejection has occurred.
       /// </summary>
        None,
        /// <summary>
        /// A value indicating the promotion has expired.
        /// </summary>
        Expired,
        /// <summary>
        /// A value indicating the request was made on an unsupported store.
        /// </summary>
        InvalidStore,
        /// <summary>
        /// A value indicating the request had one or more products missing.
        /// </summary>
        MissingProducts,
        /// <summary>
        /// A value indicating the request was made from an unsupported pod.
        /// </summary>
        InvalidPod,
        /// <summary>
        /// A value indicating the request was made during an unsupported time of day.
        /// </summary>
        InvalidDateTime,
        /// <summary>
        /// A value indicating the request came through an unsupported sales channel.
        /// </summary>
        InvalidSalesChannel,
        /// <summary>
        /// A value indicating the request had an unsupported sale type.
        /// </summary>
        InvalidSaleType,
        /// <summary>
        /// A value indicating a system outage.
        /// </summary>
        Outage,
        /// <summary>
        /// A value indicating an invalid total dollar commitment.
        /// </summary>
        InvalidSaleAmount,
        /// <summary>
        /// A value indicating an invalid product sold quantity commitment.
        /// </summary>
        InvalidItemQuantity,
        /// <summary>
        /// A value indicating an invalid tender type sold quantity commitment.
        /// </summary>
        InvalidTenderType,
        /// <summary>
        /// A value indicating that the total price did not decrease as a result of applying the promotion.
        /// </summary>
        TotalPriceDidNotDecrease,
        /// <summary>
        /// A value indicating that the individual price did not decrease as a result of applying the promotion.
        /// </summary>
        IndividualPriceDidNotDecrease,
        /// <summary>
        /// A value indicating that none of the preceding errors has occurred.
        /// </summary>
        Other,

        // Causes named by the plugin's mapper (161) for engines that report them.
        MissingDiscountItem, MissingRequiredItem, LowerPriorityDiscountItemRejected, LowerPriorityPromotion, NotEligible,
        NotBestActionRejected, NotBestReevaluateRejected, AwherenceRejected, InactivePromotion, DiscardedAlternative,
        AlreadyAppliedThisLoop, ExceedsMaximumLoops, PromotionAlreadyApplied, LimitNumberOfTimesExceeded, PromotionSuppressedCouponLimit
    }
}
