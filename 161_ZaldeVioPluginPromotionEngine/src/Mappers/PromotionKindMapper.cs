/*
 * Converts PromotionKind enums between framework and core through their integer values, not member
 * names, so both enums must keep the same numbering; C# casts do not reject undefined values.
 */
using FWSchema = ZaldeVio.Contracts.PosContracts.Promotion;
using CoreSchema = PromotionEngine.Core;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    internal static class PromotionKindMapper
    {
        public static CoreSchema.PromotionKind ToCoreObject(this FWSchema.PromotionKind origin)
        {
            return (CoreSchema.PromotionKind)(int)origin;
        }

        public static FWSchema.PromotionKind ToFrameworkObject(this CoreSchema.PromotionKind origin)
        {
            return (FWSchema.PromotionKind)(int)origin;
        }
    }
}
