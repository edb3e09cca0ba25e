using System;

namespace ZaldeVio.Plugin.StationMapper.Extensions
{
    public static class UriExtensions
    {
        /// <summary>
        /// The uri with the host of requestUri when its own host is loopback; otherwise the uri as is.
        /// </summary>
        public static Uri ReplaceHostIfLoopback(this Uri uri, Uri requestUri)
        {
            return uri.IsLoopback ? new UriBuilder(uri) { Host = requestUri.Host }.Uri : uri;
        }
    }
}
