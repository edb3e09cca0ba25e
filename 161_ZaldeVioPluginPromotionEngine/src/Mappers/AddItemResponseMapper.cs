using PromotionEngine.Core.ActionResponses;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    /// <summary>
    /// Provides methods to map AddItemResponse DTO objects
    /// </summary>
    public static class AddItemResponseMapper
    {
        /// <summary>
        /// Maps from a framework DTO AddItemResponse instance to a PromotionEngine.Core DTO AddItemResponse instance.
        /// </summary>
        public static AddItemResponse ToCoreObject(this global::ZaldeVio.Contracts.PosContracts.Promotion.ActionResponses.AddItemResponse origin)
        {
            // A null input maps to null; the response properties are copied field by field in both
            // directions.
            if (origin == null)
            {
                return null;
            }

            // Only these five fields are carried over; a field added to either AddItemResponse
            // must be added here and in ToFrameworkObject.
            return new AddItemResponse
            {
                Code = origin.Code,
                NewSeq = origin.NewSeq,
                Price = origin.Price,
                Qty = origin.Qty,
                DiscountLimit = origin.DiscountLimit
            };
        }

        /// <summary>
        /// Maps from a PromotionEngine.Core DTO AddItemResponse instance to a framework DTO AddItemResponse instance.
        /// </summary>
        public static global::ZaldeVio.Contracts.PosContracts.Promotion.ActionResponses.AddItemResponse ToFrameworkObject(this AddItemResponse origin)
        {
            // Mirror of ToCoreObject, copying the same five fields.
            if (origin == null)
            {
                return null;
            }

            return new global::ZaldeVio.Contracts.PosContracts.Promotion.ActionResponses.AddItemResponse
            {
                Code = origin.Code,
                NewSeq = origin.NewSeq,
                Price = origin.Price,
                Qty = origin.Qty,
                DiscountLimit = origin.DiscountLimit
            };
        }
    }
}
