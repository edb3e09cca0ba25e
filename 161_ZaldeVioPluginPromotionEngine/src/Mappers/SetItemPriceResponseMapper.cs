/*
 * Converts the set-item-price action response between framework and core types, copying Price,
 * PriceFromCode, Seq and DiscountLimit into a new object. PromotionActionResponseMapper dispatches
 * here by runtime type.
 */
using FWSchema = ZaldeVio.Contracts.PosContracts.Promotion;
using CoreSchema = PromotionEngine.Core;
using FWSchemaActions = ZaldeVio.Contracts.PosContracts.Promotion.ActionResponses;
using CoreSchemaActions = PromotionEngine.Core.ActionResponses;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    public static class SetItemPriceResponseMapper
    {
        public static CoreSchemaActions.SetItemPriceResponse ToCoreObject(this FWSchemaActions.SetItemPriceResponse origin)
        {
            if (origin is null) return null;
            // Values are copied without checks, so any Price or DiscountLimit passes through
            // unchanged, whatever the item's current price.
            return new CoreSchemaActions.SetItemPriceResponse
            {
                Price = origin.Price,
                PriceFromCode = origin.PriceFromCode,
                Seq = origin.Seq,
                DiscountLimit = origin.DiscountLimit
            };
        }

        public static FWSchemaActions.SetItemPriceResponse ToFrameworkObject(this CoreSchemaActions.SetItemPriceResponse origin)
        {
            if (origin is null) return null;
            return new FWSchemaActions.SetItemPriceResponse
            {
                Price = origin.Price,
                PriceFromCode = origin.PriceFromCode,
                Seq = origin.Seq,
                DiscountLimit = origin.DiscountLimit
            };
        }
    }
}
