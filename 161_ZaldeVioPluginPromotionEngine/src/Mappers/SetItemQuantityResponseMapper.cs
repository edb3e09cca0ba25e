/*
 * Converts the set-item-quantity action response between framework and core types, copying NewQty
 * and Seq into a new object; a null response maps to null.
 */
using FWSchema = ZaldeVio.Contracts.PosContracts.Promotion;
using CoreSchema = PromotionEngine.Core;
using FWSchemaActions = ZaldeVio.Contracts.PosContracts.Promotion.ActionResponses;
using CoreSchemaActions = PromotionEngine.Core.ActionResponses;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    public static class SetItemQuantityResponseMapper
    {
        public static CoreSchemaActions.SetItemQuantityResponse ToCoreObject(this FWSchemaActions.SetItemQuantityResponse origin)
        {
            if (origin is null) return null;
            // NewQty is not validated here, so a zero or negative quantity reaches the other side
            // unchanged.
            return new CoreSchemaActions.SetItemQuantityResponse
            {
                NewQty = origin.NewQty,
                Seq = origin.Seq
            };
        }

        public static FWSchemaActions.SetItemQuantityResponse ToFrameworkObject(this CoreSchemaActions.SetItemQuantityResponse origin)
        {
            if (origin is null) return null;
            return new FWSchemaActions.SetItemQuantityResponse
            {
                NewQty = origin.NewQty,
                Seq = origin.Seq
            };
        }
    }
}
