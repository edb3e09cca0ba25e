using ZaldeVio.Contracts.PosContracts.Promotion.ActionResponses;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    /// <summary>
    ///     Provides methods to map GenerateCheckoutCouponResponse DTO objects
    /// </summary>
    public static class GenerateCheckoutCouponResponseMapper
    {
        /// <summary>
        ///     Maps from a framework DTO GenerateCheckoutCouponResponse instance to a PromotionEngine.Core DTO
        ///     GenerateCheckoutCouponResponse instance.
        /// </summary>
        public static global::PromotionEngine.Core.ActionResponses.GenerateCheckoutCouponResponse ToCoreObject(this GenerateCheckoutCouponResponse origin)
        {
            // A null input maps to null, so a missing coupon response stays missing after mapping.
            if (origin == null)
            {
                return null;
            }

            // The day counts, the redemption limit and the promotion id are copied unchanged; no
            // conversion or validation happens here.
            return new global::PromotionEngine.Core.ActionResponses.GenerateCheckoutCouponResponse
            {
                AnyStore = origin.AnyStore,
                ExpirationDays = origin.ExpirationDays,
                PromotionId = origin.PromotionId,
                RedemptionLimit = origin.RedemptionLimit,
                StartDays = origin.StartDays
            };
        }

        /// <summary>
        ///     Maps from a PromotionEngine.Core DTO GenerateCheckoutCouponResponse instance to a framework DTO
        ///     GenerateCheckoutCouponResponse instance.
        /// </summary>
        public static GenerateCheckoutCouponResponse ToFrameworkObject(this global::PromotionEngine.Core.ActionResponses.GenerateCheckoutCouponResponse origin)
        {
            // Mirror of ToCoreObject, copying the same five fields, so both mappers must change
            // together when either contract changes.
            if (origin == null)
            {
                return null;
            }

            return new GenerateCheckoutCouponResponse
            {
                AnyStore = origin.AnyStore,
                ExpirationDays = origin.ExpirationDays,
                PromotionId = origin.PromotionId,
                RedemptionLimit = origin.RedemptionLimit,
                StartDays = origin.StartDays
            };
        }
    }
}
