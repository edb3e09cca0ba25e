/*
 * Converts a promotion response between framework and core types by mapping each of its three
 * lists element by element into a new List, using the element types' own conversion extensions.
 */
using System.Linq;
using FWSchema = ZaldeVio.Contracts.PosContracts.Promotion;
using CoreSchema = PromotionEngine.Core;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    public static class PromotionResponseMapper
    {
        public static CoreSchema.PromotionResponse ToCoreObject(this FWSchema.PromotionResponse origin)
        {
            if (origin is null) return null;
            // Select on a null list throws ArgumentNullException, so each of the three lists must
            // be set, although it may be empty. ToList gives the result its own list instances, in
            // source order.
            return new CoreSchema.PromotionResponse
            {
                AppliedPromotions = origin.AppliedPromotions.Select(p => p.ToCoreObject()).ToList(),
                RejectedPromotions = origin.RejectedPromotions.Select(p => p.ToCoreObject()).ToList(),
                RemovePromotions = origin.RemovePromotions.Select(p => p.ToCoreObject()).ToList()
            };
        }

        public static FWSchema.PromotionResponse ToFrameworkObject(this CoreSchema.PromotionResponse origin)
        {
            if (origin is null) return null;
            return new FWSchema.PromotionResponse
            {
                AppliedPromotions = origin.AppliedPromotions.Select(p => p.ToFrameworkObject()).ToList(),
                RejectedPromotions = origin.RejectedPromotions.Select(p => p.ToFrameworkObject()).ToList(),
                RemovePromotions = origin.RemovePromotions.Select(p => p.ToFrameworkObject()).ToList()
            };
        }
    }
}
