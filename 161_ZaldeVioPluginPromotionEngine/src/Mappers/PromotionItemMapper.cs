/*
 * Converts a promotion item between framework and core types in both directions, copying Seq, Qty
 * and Eligible into a newly created object; a null input returns null.
 */
using FWSchema = ZaldeVio.Contracts.PosContracts.Promotion;
using CoreSchema = PromotionEngine.Core;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    public static class PromotionItemMapper
    {
        public static CoreSchema.PromotionItem ToCoreObject(this FWSchema.PromotionItem origin)
        {
            if (origin is null) return null;
            // The result is a new instance, so changing its properties later leaves origin
            // untouched, though any reference-typed values are shared between the two.
            return new CoreSchema.PromotionItem
            {
                Seq = origin.Seq,
                Qty = origin.Qty,
                Eligible = origin.Eligible
            };
        }

        public static FWSchema.PromotionItem ToFrameworkObject(this CoreSchema.PromotionItem origin)
        {
            if (origin is null) return null;
            return new FWSchema.PromotionItem
            {
                Seq = origin.Seq,
                Qty = origin.Qty,
                Eligible = origin.Eligible
            };
        }
    }
}
