using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Framework.Microkernel
{
    public static class EnumerableExtension
    {
        /// <summary>The source when it has items, else the default sequence.</summary>
        public static IEnumerable<T> DefaultIfEmpty<T>(IEnumerable<T> source, IEnumerable<T> defaultValue)
        {
            var items = source.ToArray();
            return items.Length != 0 ? items : defaultValue;
        }
    }
}
