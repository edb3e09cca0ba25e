/*
 * Converts a removed promotion between the contract type and the promotion engine's core type, in
 * both directions. Unlike the rejected-promotion mapping it carries no language list, only the id,
 * the two descriptions, the causes and the rejection cause.
 */
using ZaldeVio.Contracts.PosContracts.Promotion;
using PromotionEngineRemovePromotion = PromotionEngine.Core.RemovePromotion;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    public static class RemovePromotionMapper
    {
        /// <summary>
        /// A null origin yields null. The rejection cause is mapped by its own ToCoreObject and the
        /// other fields are assigned as they are.
        /// </summary>
        public static PromotionEngineRemovePromotion ToCoreObject(this RemovePromotion origin)
        {
            return origin == null ? null : new PromotionEngineRemovePromotion
            {
                Causes = origin.Causes,
                Id = origin.Id,
                LongDescription = origin.LongDescription,
                ShortDescription = origin.ShortDescription,
                PromotionRejectionCause = origin.PromotionRejectionCause.ToCoreObject()
            };
        }

        /// <summary>
        /// Copies the same fields as ToCoreObject, in the opposite direction.
        /// </summary>
        public static RemovePromotion ToFrameworkObject(this PromotionEngineRemovePromotion origin)
        {
            return origin == null ? null : new RemovePromotion
            {
                Causes = origin.Causes,
                Id = origin.Id,
                LongDescription = origin.LongDescription,
                ShortDescription = origin.ShortDescription,
                PromotionRejectionCause = origin.PromotionRejectionCause.ToFrameworkObject()
            };
        }
    }
}
