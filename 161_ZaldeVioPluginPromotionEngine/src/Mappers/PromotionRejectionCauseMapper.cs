/*
 * Converts rejection cause enum values between framework and core by member name, using two lookup
 * tables instead of a numeric cast, so the two enums may number their members differently. The
 * framework-to-core table is written out by hand. The core-to-framework table is built from it at
 * type initialization by swapping keys and values. Both conversion methods are plain dictionary
 * lookups, so a member missing from the table fails at runtime rather than at compile time.
 */
using System.Collections.Generic;
using System.Linq;
using FWSchema = ZaldeVio.Contracts.PosContracts.Promotion;
using CoreSchema = PromotionEngine.Core;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    public static class PromotionRejectionCauseMapper
    {
        /// <summary>
        /// Each pair links same-named members, and both directions depend on this single list. A
        /// member added to either enum without an entry here stays unmappable, and calls that pass
        /// it fail.
        /// </summary>
        private static readonly IDictionary<FWSchema.PromotionRejectionCause, CoreSchema.PromotionRejectionCause> FromFrameworkToCore =
            new Dictionary<FWSchema.PromotionRejectionCause, CoreSchema.PromotionRejectionCause>()
            {
                { FWSchema.PromotionRejectionCause.None, CoreSchema.PromotionRejectionCause.None },
                { FWSchema.PromotionRejectionCause.Expired, CoreSchema.PromotionRejectionCause.Expired },
                { FWSchema.PromotionRejectionCause.InvalidStore, CoreSchema.PromotionRejectionCause.InvalidStore },
                { FWSchema.PromotionRejectionCause.MissingProducts, CoreSchema.PromotionRejectionCause.MissingProducts },
                { FWSchema.PromotionRejectionCause.InvalidPod, CoreSchema.PromotionRejectionCause.InvalidPod },
                { FWSchema.PromotionRejectionCause.InvalidDateTime, CoreSchema.PromotionRejectionCause.InvalidDateTime },
                { FWSchema.PromotionRejectionCause.InvalidSalesChannel, CoreSchema.PromotionRejectionCause.InvalidSalesChannel },
                { FWSchema.PromotionRejectionCause.InvalidSaleType, CoreSchema.PromotionRejectionCause.InvalidSaleType },
                { FWSchema.PromotionRejectionCause.Outage, CoreSchema.PromotionRejectionCause.Outage },
                { FWSchema.PromotionRejectionCause.InvalidSaleAmount, CoreSchema.PromotionRejectionCause.InvalidSaleAmount },
                { FWSchema.PromotionRejectionCause.InvalidItemQuantity, CoreSchema.PromotionRejectionCause.InvalidItemQuantity },
                { FWSchema.PromotionRejectionCause.InvalidTenderType, CoreSchema.PromotionRejectionCause.InvalidTenderType },
                { FWSchema.PromotionRejectionCause.TotalPriceDidNotDecrease, CoreSchema.PromotionRejectionCause.TotalPriceDidNotDecrease },
                { FWSchema.PromotionRejectionCause.IndividualPriceDidNotDecrease, CoreSchema.PromotionRejectionCause.IndividualPriceDidNotDecrease },
                { FWSchema.PromotionRejectionCause.Other, CoreSchema.PromotionRejectionCause.Other },
                { FWSchema.PromotionRejectionCause.MissingDiscountItem, CoreSchema.PromotionRejectionCause.MissingDiscountItem },
                { FWSchema.PromotionRejectionCause.MissingRequiredItem, CoreSchema.PromotionRejectionCause.MissingRequiredItem },
                { FWSchema.PromotionRejectionCause.LowerPriorityDiscountItemRejected, CoreSchema.PromotionRejectionCause.LowerPriorityDiscountItemRejected },
                { FWSchema.PromotionRejectionCause.LowerPriorityPromotion, CoreSchema.PromotionRejectionCause.LowerPriorityPromotion },
                { FWSchema.PromotionRejectionCause.NotEligible, CoreSchema.PromotionRejectionCause.NotEligible },
                { FWSchema.PromotionRejectionCause.NotBestActionRejected, CoreSchema.PromotionRejectionCause.NotBestActionRejected },
                { FWSchema.PromotionRejectionCause.NotBestReevaluateRejected, CoreSchema.PromotionRejectionCause.NotBestReevaluateRejected },
                { FWSchema.PromotionRejectionCause.AwherenceRejected, CoreSchema.PromotionRejectionCause.AwherenceRejected },
                { FWSchema.PromotionRejectionCause.InactivePromotion, CoreSchema.PromotionRejectionCause.InactivePromotion },
                { FWSchema.PromotionRejectionCause.DiscardedAlternative, CoreSchema.PromotionRejectionCause.DiscardedAlternative },
                { FWSchema.PromotionRejectionCause.AlreadyAppliedThisLoop, CoreSchema.PromotionRejectionCause.AlreadyAppliedThisLoop },
                { FWSchema.PromotionRejectionCause.ExceedsMaximumLoops, CoreSchema.PromotionRejectionCause.ExceedsMaximumLoops },
                { FWSchema.PromotionRejectionCause.PromotionAlreadyApplied, CoreSchema.PromotionRejectionCause.PromotionAlreadyApplied },
                { FWSchema.PromotionRejectionCause.LimitNumberOfTimesExceeded, CoreSchema.PromotionRejectionCause.LimitNumberOfTimesExceeded },
                { FWSchema.PromotionRejectionCause.PromotionSuppressedCouponLimit, CoreSchema.PromotionRejectionCause.PromotionSuppressedCouponLimit },
            };

        /// <summary>
        /// Static field initializers run in textual order, so this line must stay below
        /// FromFrameworkToCore, or it would read null. ToDictionary throws on duplicate keys, so no
        /// two entries above may share a core value. Such a duplicate would surface as a
        /// TypeInitializationException on first use of the class.
        /// </summary>
        private static readonly IDictionary<CoreSchema.PromotionRejectionCause, FWSchema.PromotionRejectionCause> FromCoreToFramework =
            FromFrameworkToCore.ToDictionary(p => p.Value, p => p.Key);

        public static CoreSchema.PromotionRejectionCause ToCoreObject(this FWSchema.PromotionRejectionCause source)
        {
            // The indexer throws KeyNotFoundException for an unlisted value, including an integer
            // cast to the enum that names no member; it does not fall back to None or Other.
            return FromFrameworkToCore[source];
        }

        public static FWSchema.PromotionRejectionCause ToFrameworkObject(this CoreSchema.PromotionRejectionCause source)
        {
            // Same lookup in reverse: for example, core Outage finds the pair whose value is
            // Outage and returns framework Outage.
            return FromCoreToFramework[source];
        }
    }
}
