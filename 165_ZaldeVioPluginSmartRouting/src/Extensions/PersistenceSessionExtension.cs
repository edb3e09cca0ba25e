/*
 * Streams every stored item whose key starts with a prefix by loading fixed-size pages one after
 * another until a page comes back short.
 */
using System.Collections.Generic;
using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Plugin.SmartRouting.Extensions
{
    public static class PersistenceSessionExtension
    {
        public static IEnumerable<T> LoadAllStartingWith<T>(this IPersistenceSession session, string prefix, int pageSize = 128)
        {
            T[] page;
            for (var i = 0; ; i++)
            {
                // Page i starts at pageSize times i, so with 128 per page the third page skips 256
                // items.
                page = session.LoadStartingWith<T>(prefix, null, pageSize * i, pageSize);
                foreach (var item in page)
                {
                    yield return item;
                }

                // When the final page is exactly full, one more load returning nothing is needed
                // before the loop ends.
                if (page.Length < pageSize)
                    break;
            }
        }
    }
}
