/*
 * Flattens item trees depth-first, parent before children, and looks up codes and indexes in any
 * sequence it is given. The lookups do not descend into children by themselves, so callers pass a
 * sequence from Recursive to search a whole tree.
 */
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;

namespace ZaldeVio.Plugin.SmartRouting.Extensions
{
	public static class ItemsExtension
	{
		public static IEnumerable<Item> Recursive(this IEnumerable<Item> items)
		{
			foreach (var item in items)
			{
				yield return item;

				// Children are walked lazily; for A with child B with child C, followed by D, the
				// order is A, B, C, D.
				foreach (var child in item.Children.Recursive())
				{
					yield return child;
				}
			}
		}

		public static int GetCode(this IEnumerable<Item> self, int index)
		{
			var child = self.FirstOrDefault(item => item.Index == index);
			if (child != null)
			{
				return child.Code;
			}

			// Minus one means no item has this index.
			return -1;
		}

		public static IEnumerable<int> GetIndexes(this IEnumerable<Item> self, int code)
		{
			return self.Where(item => item.Code == code).Select(item => item.Index);
		}
	}
}
