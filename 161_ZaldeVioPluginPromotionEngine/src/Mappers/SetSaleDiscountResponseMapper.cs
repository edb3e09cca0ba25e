/*
 * Converts the sale-wide discount action response between framework and core types, copying
 * Discount and DiscountLimit into a new object. Unlike the item-level responses, its mapping
 * carries no Seq.
 */
using FWSchema = ZaldeVio.Contracts.PosContracts.Promotion;
using CoreSchema = PromotionEngine.Core;
using FWSchemaActions = ZaldeVio.Contracts.PosContracts.Promotion.ActionResponses;
using CoreSchemaActions = PromotionEngine.Core.ActionResponses;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    public static class SetSaleDiscountResponseMapper
    {
        public static CoreSchemaActions.SetSaleDiscountResponse ToCoreObject(this FWSchemaActions.SetSaleDiscountResponse origin)
        {
            if (origin is null) return null;
            // Neither value is checked or compared with the other here, so any limit on Discount
            // is not enforced by this copy.
            return new CoreSchemaActions.SetSaleDiscountResponse
            {
                Discount = origin.Discount,
                DiscountLimit = origin.DiscountLimit
            };
        }

        public static FWSchemaActions.SetSaleDiscountResponse ToFrameworkObject(this CoreSchemaActions.SetSaleDiscountResponse origin)
        {
            if (origin is null) return null;
            return new FWSchemaActions.SetSaleDiscountResponse
            {
                Discount = origin.Discount,
                DiscountLimit = origin.DiscountLimit
            };
        }
    }
}
