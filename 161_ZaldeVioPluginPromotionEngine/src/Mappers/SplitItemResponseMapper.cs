/*
 * Converts the split-item action response between framework and core types, copying KeepQty,
 * NewSeq and Seq into a new object. PromotionActionResponseMapper dispatches here by runtime type,
 * and null maps to null.
 */
using FWSchema = ZaldeVio.Contracts.PosContracts.Promotion;
using CoreSchema = PromotionEngine.Core;
using FWSchemaActions = ZaldeVio.Contracts.PosContracts.Promotion.ActionResponses;
using CoreSchemaActions = PromotionEngine.Core.ActionResponses;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    public static class SplitItemResponseMapper
    {
        public static CoreSchemaActions.SplitItemResponse ToCoreObject(this FWSchemaActions.SplitItemResponse origin)
        {
            if (origin is null) return null;
            // All three values pass through unchecked: NewSeq is not tested against existing
            // sequence numbers, and KeepQty is not compared with any item's quantity.
            return new CoreSchemaActions.SplitItemResponse
            {
                KeepQty = origin.KeepQty,
                NewSeq = origin.NewSeq,
                Seq = origin.Seq
            };
        }

        public static FWSchemaActions.SplitItemResponse ToFrameworkObject(this CoreSchemaActions.SplitItemResponse origin)
        {
            if (origin is null) return null;
            return new FWSchemaActions.SplitItemResponse
            {
                KeepQty = origin.KeepQty,
                NewSeq = origin.NewSeq,
                Seq = origin.Seq
            };
        }
    }
}
