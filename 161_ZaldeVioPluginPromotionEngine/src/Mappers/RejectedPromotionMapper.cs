/*
 * Converts a rejected promotion between the contract type and the promotion engine's core type, in
 * both directions. Scalar fields are assigned as they are, while languages and the rejection cause
 * go through their own mapping extensions.
 */
using System.Linq;
using ZaldeVio.Contracts.PosContracts.Promotion;
using PromotionEngineRejectedPromotion = PromotionEngine.Core.RejectedPromotion;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    public static class RejectedPromotionMapper
    {
        /// <summary>
        /// A null origin yields null. Otherwise Languages must not be null, because Select runs on
        /// it directly, and each language is mapped into a new list.
        /// </summary>
        public static PromotionEngineRejectedPromotion ToCoreObject(this RejectedPromotion origin)
        {
            return origin == null ? null : new PromotionEngineRejectedPromotion
            {
                Causes = origin.Causes,
                Id = origin.Id,
                LongDescription = origin.LongDescription,
                ShortDescription = origin.ShortDescription,
                Languages = origin.Languages.Select(p => p.ToCoreObject()).ToList(),
                PromotionRejectionCause = origin.PromotionRejectionCause.ToCoreObject()
            };
        }

        /// <summary>
        /// Does the same as ToCoreObject with the same fields and the same null rule, in the
        /// opposite direction.
        /// </summary>
        public static RejectedPromotion ToFrameworkObject(this PromotionEngineRejectedPromotion origin)
        {
            return origin == null ? null : new RejectedPromotion
            {
                Causes = origin.Causes,
                Id = origin.Id,
                LongDescription = origin.LongDescription,
                ShortDescription = origin.ShortDescription,
                Languages = origin.Languages.Select(p => p.ToFrameworkObject()).ToList(),
                PromotionRejectionCause = origin.PromotionRejectionCause.ToFrameworkObject()
            };
        }
    }
}
