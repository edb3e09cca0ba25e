/*
 * Lazily streams every record whose key starts with a prefix, one page at a time.
 */
using System.Collections.Generic;
using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Framework.Microkernel.Extensions.Persistence
{
    public static class PersistenceSessionExtensions
    {
        public static IEnumerable<T> LoadAllStartingWith<T>(this IPersistenceSession session, string prefix, int pageSize = 128)
        {
            int totalLoaded = 0;

            while (true)
            {
                var loadedCollection = session.LoadStartingWith<T>(prefix, start: pageSize * totalLoaded, pageSize: pageSize);

                foreach (var item in loadedCollection)
                {
                    yield return item;
                }

                // A short page ends the loop. For example, 300 items with a page size of 128 give
                // pages of 128, 128 and 44. With exactly 256 items, a third, empty page ends it.
                if (loadedCollection.Length < pageSize)
                    break;

                totalLoaded++;
            }
        }
    }
}
