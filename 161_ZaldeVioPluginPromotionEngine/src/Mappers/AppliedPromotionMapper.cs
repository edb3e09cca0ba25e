/*
 * Converts an applied promotion between the framework contract type and the PromotionEngine.Core
 * type in both directions. Scalar fields are copied directly, and each ActionSet and Languages
 * element goes through its own element mapper, so the result is a new object graph and not the
 * same instances.
 */
using System.Linq;
using ZaldeVio.Contracts.PosContracts.Promotion;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    /// <summary>
    /// Provides methods to map AppliedPromotion DTO objects
    /// </summary>
    public static class AppliedPromotionMapper
    {
        /// <summary>
        /// Maps from a framework DTO AppliedPromotion instance to a PromotionEngine.Core DTO AppliedPromotion instance.
        /// </summary>
        public static global::PromotionEngine.Core.AppliedPromotion ToCoreObject(this AppliedPromotion origin)
        {
            // A null origin maps to null, but ActionSet and Languages must be non-null on a
            // non-null origin, because Select throws ArgumentNullException on a null source.
            if (origin == null)
            {
                return null;
            }

            return new global::PromotionEngine.Core.AppliedPromotion
            {
                    // Each action set goes through ActionSetItemMapper.ToCoreObject, which in turn
                    // maps its Actions and Items lists element by element.
                    ActionSet = origin.ActionSet.Select(p => p.ToCoreObject()).ToList(),
                    Id = origin.Id,
                    TotalCount = origin.TotalCount,
                    ExclusivePromotion = origin.ExclusivePromotion,
                    Type = origin.Type,
                    Languages = origin.Languages.Select(p => p.ToCoreObject()).ToList(),
                    ShowIndividualPrices = origin.ShowIndividualPrices,
                    DependsOnOtherProducts = origin.DependsOnOtherProducts,
                    CountTowardsPromotionLimit = origin.CountTowardsPromotionLimit,
                    AppliedOnlyOnTotal = origin.AppliedOnlyOnTotal
            };
        }

        /// <summary>
        /// Maps from a PromotionEngine.Core DTO AppliedPromotion instance to a framework DTO AppliedPromotion instance.
        /// </summary>
        public static AppliedPromotion ToFrameworkObject(this global::PromotionEngine.Core.AppliedPromotion origin)
        {
            if (origin == null)
            {
                return null;
            }

            // Mirror of ToCoreObject; a field added to either type must be copied in both methods
            // or it is dropped in that direction.
            return new AppliedPromotion
            {
                ActionSet = origin.ActionSet.Select(p => p.ToFrameworkObject()).ToList(),
                Id = origin.Id,
                TotalCount = origin.TotalCount,
                ExclusivePromotion = origin.ExclusivePromotion,
                Type = origin.Type,
                Languages = origin.Languages.Select(p => p.ToFrameworkObject()).ToList(),
                ShowIndividualPrices = origin.ShowIndividualPrices,
                DependsOnOtherProducts = origin.DependsOnOtherProducts,
                CountTowardsPromotionLimit = origin.CountTowardsPromotionLimit,
                AppliedOnlyOnTotal = origin.AppliedOnlyOnTotal
            };
        }
    }
}
