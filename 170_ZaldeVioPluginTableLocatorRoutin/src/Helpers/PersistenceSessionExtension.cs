/*
 * Streams all stored items whose key starts with prefix, lazily and one page of pageSize at a
 * time, at offset pageSize times the page index.
 */
using System.Collections.Generic;
using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Plugin.TableLocatorRouting.Helpers
{
    public static class PersistenceSessionExtension
    {
        public static IEnumerable<T> LoadAllStartingWith<T>(this IPersistenceSession session, string prefix, int pageSize = 128)
        {
            var skip = 0;
            while (true)
            {
                var page = session.LoadStartingWith<T>(prefix, null, pageSize * skip, pageSize);

                foreach (var t in page)
                {
                    yield return t;
                }

                // With 256 items and pageSize 128, a third query returns zero items and ends the
                // loop.
                if (page.Length < pageSize)
                {
                    break;
                }

                ++skip;
            }
        }
    }
}
