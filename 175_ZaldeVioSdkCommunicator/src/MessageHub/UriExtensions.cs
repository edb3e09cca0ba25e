using System;
using System.Linq;

namespace ZaldeVio.Sdk.Communicator.MessageHub
{
    public static class UriExtensions
    {
        public static Uri Append(this Uri uri, params string[] paths)
        {
            // Slashes at each joint are trimmed so exactly one separates segments; ("a/", "/b")
            // gives "a/b".
            return new Uri(paths.Aggregate(uri.AbsoluteUri, (current, path) => string.Format("{0}/{1}", current.TrimEnd('/'), path.TrimStart('/'))));
        }
    }
}
