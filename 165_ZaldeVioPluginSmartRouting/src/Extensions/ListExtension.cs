/*
 * Converts string lists to integers and tests whether a sequence is null or has no elements.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Plugin.SmartRouting.Extensions
{
    public static class ListExtension
    {
        public static List<int> ToInt(this List<string> self)
        {
            // int.Parse throws on any non-numeric entry, so one bad string fails the whole
            // conversion.
            return self.Select(int.Parse).ToList();
        }

		public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable)
		{
			if (enumerable == null)
			{
				return true;
			}

			// A collection answers from Count without enumerating; any other sequence is probed
			// with Any, which reads at most one element.
			if (enumerable is ICollection<T> collection)
			{
				return collection.Count < 1;
			}

			return !enumerable.Any();
		}
    }
}
