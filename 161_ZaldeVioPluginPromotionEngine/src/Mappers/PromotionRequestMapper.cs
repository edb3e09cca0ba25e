/*
 * Converts a promotion request between framework and core types. PromotionType, SoldItem and
 * ConsiderSubItems are copied directly, while Promotion, Kind and State go through their own
 * ToCoreObject or ToFrameworkObject extensions; a null request maps to null.
 */
using FWSchema = ZaldeVio.Contracts.PosContracts.Promotion;
using CoreSchema = PromotionEngine.Core;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    internal static class PromotionRequestMapper
    {
        public static CoreSchema.PromotionRequest ToCoreObject(this FWSchema.PromotionRequest origin)
        {
            if (origin is null) return null;
            // Kind goes through PromotionKindMapper's integer cast, and Promotion and State use
            // whatever mappers match their static types. SoldItem is assigned as is, so if it is a
            // reference type both requests share it.
            return new CoreSchema.PromotionRequest
            {
                Promotion = origin.Promotion.ToCoreObject(),
                PromotionType = origin.PromotionType,
                SoldItem = origin.SoldItem,
                Kind = origin.Kind.ToCoreObject(),
                State = origin.State.ToCoreObject(),
                ConsiderSubItems = origin.ConsiderSubItems
            };
        }

        public static FWSchema.PromotionRequest ToFrameworkObject(this CoreSchema.PromotionRequest origin)
        {
            if (origin is null) return null;
            return new FWSchema.PromotionRequest
            {
                Promotion = origin.Promotion.ToFrameworkObject(),
                PromotionType = origin.PromotionType,
                SoldItem = origin.SoldItem,
                Kind = origin.Kind.ToFrameworkObject(),
                State = origin.State.ToFrameworkObject(),
                ConsiderSubItems = origin.ConsiderSubItems
            };
        }
    }
}
