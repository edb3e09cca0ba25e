/*
 * Converts the money-back action response between framework and core types, and each direction
 * copies only Amount into a new object. PromotionActionResponseMapper reaches these methods when
 * an action response's runtime type is MoneyBackResponse.
 */
using FWSchema = ZaldeVio.Contracts.PosContracts.Promotion;
using CoreSchema = PromotionEngine.Core;
using FWSchemaActions = ZaldeVio.Contracts.PosContracts.Promotion.ActionResponses;
using CoreSchemaActions = PromotionEngine.Core.ActionResponses;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    public static class MoneyBackResponseMapper
    {
        public static CoreSchemaActions.MoneyBackResponse ToCoreObject(this FWSchemaActions.MoneyBackResponse origin)
        {
            // The generic dispatcher returns early for null and never passes it here, so this
            // check only serves direct callers.
            if (origin is null) return null;
            return new CoreSchemaActions.MoneyBackResponse
            {
                Amount = origin.Amount
            };
        }

        public static FWSchemaActions.MoneyBackResponse ToFrameworkObject(this CoreSchemaActions.MoneyBackResponse origin)
        {
            if (origin is null) return null;
            return new FWSchemaActions.MoneyBackResponse
            {
                Amount = origin.Amount
            };
        }
    }
}
