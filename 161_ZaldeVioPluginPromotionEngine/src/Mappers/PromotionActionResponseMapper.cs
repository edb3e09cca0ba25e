/*
 * Converts a polymorphic promotion action response between framework and core types by testing its
 * runtime type and handing it to the mapper for that subtype. Both directions test the same eight
 * subtypes in the same order and return null for null. When the object matches none of them, they
 * throw InvalidOperationException, so a new action response type needs a branch in each method
 * plus its own mapper.
 */
using System;
using FWSchema = ZaldeVio.Contracts.PosContracts.Promotion;
using CoreSchema = PromotionEngine.Core;
using FWSchemaActions = ZaldeVio.Contracts.PosContracts.Promotion.ActionResponses;
using CoreSchemaActions = PromotionEngine.Core.ActionResponses;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    public static class PromotionActionResponseMapper
    {
        public static CoreSchema.PromotionActionResponse ToCoreObject(this FWSchema.PromotionActionResponse origin)
        {
            if (origin is null) return null;

            // Each cast gives the argument a static subtype, so the compiler binds to that
            // subtype's own ToCoreObject overload; calling ToCoreObject on the base-typed origin
            // would resolve back to this method. The first matching test wins, so a type that
            // derives from another listed type must be tested before it.
            if (origin is FWSchemaActions.AddItemResponse)
                return ((FWSchemaActions.AddItemResponse)origin).ToCoreObject();

            if (origin is FWSchemaActions.ReplaceItemResponse)
                return ((FWSchemaActions.ReplaceItemResponse)origin).ToCoreObject();

            if (origin is FWSchemaActions.SetItemPriceResponse)
                return ((FWSchemaActions.SetItemPriceResponse)origin).ToCoreObject();

            if (origin is FWSchemaActions.SetItemQuantityResponse)
                return ((FWSchemaActions.SetItemQuantityResponse)origin).ToCoreObject();

            if (origin is FWSchemaActions.SetSaleDiscountResponse)
                return ((FWSchemaActions.SetSaleDiscountResponse)origin).ToCoreObject();

            if (origin is FWSchemaActions.MoneyBackResponse)
                return ((FWSchemaActions.MoneyBackResponse)origin).ToCoreObject();

            if (origin is FWSchemaActions.SplitItemResponse)
                return ((FWSchemaActions.SplitItemResponse)origin).ToCoreObject();

            if (origin is FWSchemaActions.GenerateCheckoutCouponResponse)
                return ((FWSchemaActions.GenerateCheckoutCouponResponse)origin).ToCoreObject();

            // Reached when origin matches none of the tests above, for example an instance of the
            // base class itself.
            throw new InvalidOperationException("Missing method");
        }

        public static FWSchema.PromotionActionResponse ToFrameworkObject(this CoreSchema.PromotionActionResponse origin)
        {
            if (origin is null) return null;

            // Mirror of the branch list in ToCoreObject, with core subtypes mapped to framework
            // ones; keep the two lists in step.
            if (origin is CoreSchemaActions.AddItemResponse)
                return ((CoreSchemaActions.AddItemResponse)origin).ToFrameworkObject();

            if (origin is CoreSchemaActions.ReplaceItemResponse)
                return ((CoreSchemaActions.ReplaceItemResponse)origin).ToFrameworkObject();

            if (origin is CoreSchemaActions.SetItemPriceResponse)
                return ((CoreSchemaActions.SetItemPriceResponse)origin).ToFrameworkObject();

            if (origin is CoreSchemaActions.SetItemQuantityResponse)
                return ((CoreSchemaActions.SetItemQuantityResponse)origin).ToFrameworkObject();

            if (origin is CoreSchemaActions.SetSaleDiscountResponse)
                return ((CoreSchemaActions.SetSaleDiscountResponse)origin).ToFrameworkObject();

            if (origin is CoreSchemaActions.MoneyBackResponse)
                return ((CoreSchemaActions.MoneyBackResponse)origin).ToFrameworkObject();

            if (origin is CoreSchemaActions.SplitItemResponse)
                return ((CoreSchemaActions.SplitItemResponse)origin).ToFrameworkObject();

            if (origin is CoreSchemaActions.GenerateCheckoutCouponResponse)
                return ((CoreSchemaActions.GenerateCheckoutCouponResponse)origin).ToFrameworkObject();

            throw new InvalidOperationException("Missing method");
        }
    }
}
