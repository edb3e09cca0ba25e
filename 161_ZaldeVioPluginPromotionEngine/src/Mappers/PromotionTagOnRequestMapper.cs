/*
 * Converts a tag-on request between framework and core types in both directions by copying Ids
 * into a new object; null maps to null.
 */
using FWSchema = ZaldeVio.Contracts.PosContracts.Promotion;
using CoreSchema = PromotionEngine.Core;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    internal static class PromotionTagOnRequestMapper
    {
        public static CoreSchema.PromotionTagOnRequest ToCoreObject(this FWSchema.PromotionTagOnRequest origin)
        {
            if (origin is null) return null;
            // Ids is assigned, not copied element by element, so if it is a collection both
            // requests refer to the same one.
            return new CoreSchema.PromotionTagOnRequest
            {
                Ids = origin.Ids
            };
        }

        public static FWSchema.PromotionTagOnRequest ToFrameworkObject(this CoreSchema.PromotionTagOnRequest origin)
        {
            if (origin is null) return null;
            return new FWSchema.PromotionTagOnRequest
            {
                Ids = origin.Ids
            };
        }
    }
}
