// Stand-in for Unity 2 (Microsoft.Practices.ObjectBuilder2): EnumerableExtensions.ForEach (runs the action on each item)
// and JoinStrings (joins the items' strings with the separator).
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.ObjectBuilder2
{
	public static class EnumerableExtensions
	{
		public static void ForEach<TItem>(this IEnumerable<TItem> sequence, Action<TItem> action)
		{
			foreach (var item in sequence)
			{
				action(item);
			}
		}

		public static string JoinStrings<TItem>(this IEnumerable<TItem> sequence, string separator)
		{
			return string.Join(separator, sequence);
		}
	}
}
