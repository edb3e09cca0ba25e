/*
 * Maps the engine's state, which holds the business day, pod type, store, language, tender type
 * and sale, between the contract type and the core type in both directions. The class is internal,
 * so only its own assembly can call it.
 */
using ZaldeVio.Contracts.PosContracts.Promotion;
using PromotionEngineState = PromotionEngine.Core.State;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    internal static class StateMapper
    {
        /// <summary>
        /// A null origin yields null. The sale is mapped by its own extension and every other field
        /// is assigned as it is.
        /// </summary>
        public static PromotionEngineState ToCoreObject(this State origin)
        {
            return origin == null ? null : new PromotionEngineState
            {
                BusinessDay = origin.BusinessDay,
                PodType = origin.PodType,
                Sale = origin.Sale.ToCoreObject(),
                StoreId = origin.StoreId,
                LanguageCode = origin.LanguageCode,
                TenderType = origin.TenderType
            };
        }

        /// <summary>
        /// Uses the same field set as ToCoreObject, so a field added to one direction must also be
        /// added to the other.
        /// </summary>
        public static State ToFrameworkObject(this PromotionEngineState origin)
        {
            return origin == null ? null : new State
            {
                BusinessDay = origin.BusinessDay,
                PodType = origin.PodType,
                Sale = origin.Sale.ToFrameworkObject(),
                StoreId = origin.StoreId,
                LanguageCode = origin.LanguageCode,
                TenderType = origin.TenderType
            };
        }
    }
}
