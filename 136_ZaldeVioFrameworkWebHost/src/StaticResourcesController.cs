/*
 * Serves a plugin's static files for the catch-all route, with conditional GET support. A request
 * whose path ends in neither the file name nor a slash is redirected first. Otherwise the
 * locator's tag decides the reply: 404 when there is no tag, 304 when the client's If-None-Match
 * equals it, and 200 with content, content type, ETag and cache headers.
 */
extern alias webapiformatting;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using System.Net.Http;
using webapiformatting::System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;
using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Framework.WebHost
{
    public sealed class StaticResourcesController : WebHostController
    {
        private const string UnknownMimeType = "application/unknown";
        /// <summary>
        /// Responses are cacheable for one minute unless the Debug system property is true, in
        /// which case caching is disabled.
        /// </summary>
        private static readonly TimeSpan CacheAge = TimeSpan.FromMinutes(1);

        [Import]
        internal IResourceLocator ResourceLocator { get; set; }

        [Import]
        internal ISystemProperties SystemProperties { get; set; }

        private bool SendCacheHeaders
        {
            get
            {
                return !SystemProperties.Get(DefaultSystemProperties.Debug, false);
            }
        }

        [HttpGet]
        public HttpResponseMessage Get(string fileName)
        {
            if (ShouldRedirectRequest(fileName))
            {
                return CreateRedirectResponseMessage();
            }

            // The tag is fetched before the stream, so no stream is opened for a 404 or 304 reply.
            var tag = ResourceLocator.GetTag(fileName);
            if (string.IsNullOrWhiteSpace(tag))
            {
                return Request.CreateResponse(HttpStatusCode.NotFound);
            }
            if (HasMatchingTag(tag))
            {
                return Request.CreateResponse(HttpStatusCode.NotModified);
            }

            var stream = ResourceLocator.GetResource(fileName);
            var mimeType = GetMimeType(fileName, UnknownMimeType);
            // StreamContent disposes the stream along with the response; application/unknown is
            // passed to GetMimeType as the fallback.
            var content = new StreamContent(stream) { Headers = { ContentType = new MediaTypeHeaderValue(mimeType) } };
            var response = Request.CreateResponse(HttpStatusCode.OK).WithContent(content).WithEntityTag(tag);

            return SendCacheHeaders ? response.CacheFor(CacheAge) : response.WithCacheDisabled();
        }

        [NonAction]
        private bool ShouldRedirectRequest(string fileName)
        {
            var path = Request.RequestUri.AbsolutePath;
            // For example, /Foo with the default fileName index.html is redirected to /Foo/, so
            // the browser resolves relative URLs inside the site folder; /Foo/ and /Foo/app.js are
            // served directly.
            return !path.EndsWith(fileName) && !path.EndsWith("/");
        }

        [NonAction]
        private bool HasMatchingTag(string tag)
        {
            var etag = Request.Headers.IfNoneMatch.FirstOrDefault();
            // Only the first If-None-Match value counts; its quotes are trimmed before an exact
            // comparison with the unquoted tag.
            return etag != null && !string.IsNullOrWhiteSpace(etag.Tag) && tag == etag.Tag.Trim('"');
        }

        [NonAction]
        private HttpResponseMessage CreateRedirectResponseMessage()
        {
            var uri = Request.RequestUri;
            var location = @"{0}://{1}:{2}{3}/{4}".Fmt(uri.Scheme, uri.Host, uri.Port, uri.AbsolutePath, uri.Query);
            var message = Request.CreateResponse(HttpStatusCode.Found);
            message.Headers.Location = new Uri(location);
            return message;
        }
    }
}
