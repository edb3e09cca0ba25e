/*
 * A claim made by one condition: its alias, the transaction depth and trip when it was made, its
 * eligibility, and the quantities it takes from sale lines.
 */
using System.Collections.Generic;

namespace PromotionEngine.Core
{
    class ItemMatch
    {
        internal string Alias;
        internal int Transaction;

		internal bool Eligible { get; set; }
        public int Trip { get; set; }

        internal readonly IList<SingleMatch> Items = new List<SingleMatch>();
    }
}
