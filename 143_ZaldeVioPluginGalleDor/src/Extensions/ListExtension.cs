/*
 * Collection helpers: parsing strings to ints, an emptiness test that tolerates null, and an
 * order-insensitive multiset comparison.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Plugin.GalleDor.Extensions
{
    public static class ListExtension
    {
        public static List<int> ToInt(this IEnumerable<string> self)
        {
            // int.Parse throws on a null or non-numeric entry, and the list is built eagerly.
            return self.Select(int.Parse).ToList();
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable)
        {
            if (enumerable == null)
                return true;

            // An ICollection can report its count directly, so nothing is enumerated in that case.
            var collection = enumerable as ICollection<T>;
            if (collection != null)
                return collection.Count < 1;

            return !enumerable.Any();
        }

        /// <summary>
        /// Counts each item of list1, then decrements the counts for list2. [a,a,b] vs [b,a,a] ends
        /// with every count at 0, so it is true; [a,b] vs [a,a] leaves a at -1, so it is false.
        /// Dictionary keys cannot be null, so a null item throws.
        /// </summary>
        public static bool IsSame<T>(this IEnumerable<T> list1, IEnumerable<T> list2, IEqualityComparer<T> comparer = null)
        {
            var cnt = new Dictionary<T, int>(comparer ?? EqualityComparer<T>.Default);
            foreach (T s in list1)
            {
                if (cnt.ContainsKey(s))
                {
                    cnt[s]++;
                }
                else
                {
                    cnt.Add(s, 1);
                }
            }
            foreach (T s in list2)
            {
                if (cnt.ContainsKey(s))
                {
                    cnt[s]--;
                }
                else
                {
                    // An item of list2 that never occurs in list1 ends the comparison at once.
                    return false;
                }
            }
            return cnt.Values.All(c => c == 0);
        }
    }
}
