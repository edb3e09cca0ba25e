/*
 * Joins a sequence into one string with a separator, e.g. {1,2,3} with "," gives "1,2,3".
 */
using System.Collections.Generic;

namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Extensions
{
    public static class EnumerableExtensions
    {
        public static string Join<T>(this IEnumerable<T> source, string separator)
        {
            return string.Join(separator, source);
        }
    }
}
