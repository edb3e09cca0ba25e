using System.Linq;
using ZaldeVio.Contracts.PosContracts.Promotion;

namespace ZaldeVio.Plugin.PromotionEngine.Mappers
{
    /// <summary>
    /// Provides methods to map ActionSetItem DTO objects
    /// </summary>
    public static class ActionSetItemMapper
    {
        /// <summary>
        /// Maps from a framework DTO ActionSetItem instance to a PromotionEngine.Core DTO ActionSetItem instance.
        /// </summary>
        public static global::PromotionEngine.Core.ActionSetItem ToCoreObject(this ActionSetItem origin)
        {
            // A null input maps to null, so optional nested objects can be mapped without checks
            // at each call site.
            if (origin == null)
            {
                return null;
            }

            return new global::PromotionEngine.Core.ActionSetItem
            {
                // Actions and Items must not be null, because Select throws ArgumentNullException
                // on a null source; each element goes through its own mapper into a new list.
                Actions = origin.Actions.Select(p => p.ToCoreObject()).ToList(),
                Items = origin.Items.Select(p => p.ToCoreObject()).ToList()
            };
        }

        /// <summary>
        /// Maps from a PromotionEngine.Core DTO ActionSetItem instance to a framework DTO ActionSetItem instance.
        /// </summary>
        public static ActionSetItem ToFrameworkObject(this global::PromotionEngine.Core.ActionSetItem origin)
        {
            // Mirror of ToCoreObject, with the same null handling and the same non-null
            // requirement for Actions and Items.
            if (origin == null)
            {
                return null;
            }

            return new ActionSetItem
            {
                Actions = origin.Actions.Select(p => p.ToFrameworkObject()).ToList(),
                Items = origin.Items.Select(p => p.ToFrameworkObject()).ToList()
            };
        }
    }
}
