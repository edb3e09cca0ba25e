/*
 * Keeps a list of ItemFilter entries with at most one entry per Index when built through these
 * methods: a repeated call for the same index updates that entry instead of adding another. The
 * main Add finds or creates the entry and then overwrites only the fields whose nullable arguments
 * carry a value. The shorter overloads pass just a quantity or the remove flag to it. Every method
 * returns the same list so calls can be chained.
 */
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;

namespace ZaldeVio.Plugin.SmartRouting.Extensions
{
	public static class ItemFilterExtension
	{
		public static IList<ItemFilter> Add(this IList<ItemFilter> self, int index, int? quantity = null, bool? remove = null,
			bool? excludeFromProductionRouting = null, bool? excludeFromExpoRouting = null)
		{
			// Only the first entry with this index is updated, so an entry that was already
			// duplicated stays duplicated.
			var item = self.FirstOrDefault(a => a.Index == index);

			if (item == null)
			{
				item = new ItemFilter
				{
					Index = index
				};
				self.Add(item);
			}

			// A null argument keeps the current value, so Add(3, 2) followed by Add(3, true)
			// leaves one entry with Quantity 2 and Remove true.
			if (quantity.HasValue)
				item.Quantity = quantity.Value;

			if (remove.HasValue)
				item.Remove = remove.Value;

			if (excludeFromProductionRouting.HasValue)
				item.ExcludeFromProductionRouting = excludeFromProductionRouting.Value;

			if (excludeFromExpoRouting.HasValue)
				item.ExcludeFromExpoRouting = excludeFromExpoRouting.Value;

			return self;
		}

		public static IList<ItemFilter> Add(this IList<ItemFilter> self, int index, int quantity)
		{
			self.Add(index, quantity, null, null, null);
			return self;
		}

		public static IList<ItemFilter> Add(this IList<ItemFilter> self, int index, bool shouldFilter)
		{
			self.Add(index, null, shouldFilter, null, null);
			return self;
		}

		/// <summary>
		/// Sets only the remove flag, as above. The contract's ItemFilter (and NP6's legacy XML) has no
		/// cook-filter field, so bypassCookFilter is not carried to NP6.
		/// </summary>
		public static IList<ItemFilter> Add(this IList<ItemFilter> self, int index, bool filter, bool bypassCookFilter)
		{
			return self.Add(index, filter);
		}

		public static IEnumerable<int> GetIndexes(this IList<ItemFilter> self)
		{
			return self.Select(a => a.Index);
		}
	}
}
