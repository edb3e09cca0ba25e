/*
 * Settings for counting sale item quantities: optional lower and upper bounds, flags for which
 * kinds of items to include, and product codes to leave out. Every include flag starts true and
 * the exclusion list starts empty.
 */
using System.Collections.Generic;

namespace PromotionEngine.Core
{
    public class ItemQuantitySetUp
    {
        public ItemQuantitySetUp()
        {
            IncludeNonProduct = true;
            IncludeEligible = true;
            IncludePromotional = true;
            ExcludeCodes = new List<int>();
        }

        public int? Minimum { get; set; }
        public int? Maximum { get; set; }
        public bool IncludeNonProduct { get; set; }
        public bool IncludePromotional { get; set; }
        public bool IncludeEligible { get; set; }
        public IEnumerable<int> ExcludeCodes { get; set; }
    }
}
