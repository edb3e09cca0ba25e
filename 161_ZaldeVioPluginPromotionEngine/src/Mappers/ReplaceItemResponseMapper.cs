/*
 * Converts the replace-item action response between framework and core types, copying NewCode and
 * Seq into a new object. PromotionActionResponseMapper dispatches here when an action response's
 * runtime type is ReplaceItemResponse.
 */
using FWSchema = ZaldeVio.Contracts.PosContracts.Promotion;
using CoreSchema = PromotionEngine.Core;
using FWSchemaActions = ZaldeVio.Contracts.PosContracts.Promotion.ActionResponses;
using CoreSchemaActions = PromotionEngine.Core.ActionResponses;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    public static class ReplaceItemResponseMapper
    {
        public static CoreSchemaActions.ReplaceItemResponse ToCoreObject(this FWSchemaActions.ReplaceItemResponse origin)
        {
            // Direct callers get null for null; the dispatcher returns before reaching this method
            // in that case.
            if (origin is null) return null;
            return new CoreSchemaActions.ReplaceItemResponse
            {
                NewCode = origin.NewCode,
                Seq = origin.Seq
            };
        }

        public static FWSchemaActions.ReplaceItemResponse ToFrameworkObject(this CoreSchemaActions.ReplaceItemResponse origin)
        {
            if (origin is null) return null;
            return new FWSchemaActions.ReplaceItemResponse
            {
                NewCode = origin.NewCode,
                Seq = origin.Seq
            };
        }
    }
}
