/*
 * Fluent helpers that set caching, ETag and content headers on a response and return the same
 * message for chaining.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;

namespace ZaldeVio.Framework.WebHost
{
    public static class HttpResponseMessageExtensions
    {
        public static HttpResponseMessage WithCacheDisabled(this HttpResponseMessage message)
        {
            // An existing Cache-Control header is changed in place rather than replaced.
            var cacheControl = message.Headers.CacheControl ?? new CacheControlHeaderValue();

            // cache forbidden for browser
            cacheControl.NoStore = true;
            cacheControl.NoCache = true;
            cacheControl.MustRevalidate = true;
            cacheControl.MaxAge = TimeSpan.Zero;

            message.Headers.CacheControl = cacheControl;

            message.Headers.Pragma.TryParseAdd("no-cache");

            return message;
        }

        public static HttpResponseMessage CacheFor(this HttpResponseMessage message, TimeSpan age)
        {
            // Flags already on an existing header, such as no-store, stay as they are.
            var cacheControl = message.Headers.CacheControl ?? new CacheControlHeaderValue();

            cacheControl.MaxAge = age;
            cacheControl.Public = true;
            cacheControl.MustRevalidate = true;

            message.Headers.CacheControl = cacheControl;

            return message;
        }

        public static HttpResponseMessage WithEntityTag(this HttpResponseMessage message, string tag)
        {
            // A null or blank tag removes the ETag header; otherwise the tag goes through Quotify
            // and then becomes the header value.
            message.Headers.ETag = string.IsNullOrWhiteSpace(tag) ? null : new EntityTagHeaderValue(tag.Quotify());
            return message;
        }

        public static HttpResponseMessage WithContent(this HttpResponseMessage message, HttpContent content)
        {
            message.Content = content;
            return message;
        }
    }
}
