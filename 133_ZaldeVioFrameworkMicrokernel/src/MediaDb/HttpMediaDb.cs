/*
 * Serves media from the media database over HTTP and builds the relative URLs that point at it.
 * The constructor only sets up lazy values: the base path is built from the network settings' HTTP
 * prefix, and the server is built from the HTTP port and that path on first use.
 * OnMicrokernelStarting starts the server and OnMicrokernelStopping disposes it. Each request goes
 * through HandleHttpRequestAsync, which delegates to ProcessHttpRequestAsync for a status code and
 * then closes the response. Resolve hands this instance out only for IHttpMediaDb.
 */
using System;
using ZaldeVio.Lib.Common;
using System.ComponentModel.Composition;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace ZaldeVio.Framework.Microkernel.MediaDb
{
    using System.Web;

    using ZaldeVio.Framework.InternalServices.MediaDb;
    using ZaldeVio.Framework.Logging;
    using ZaldeVio.Framework.Microkernel.DependencyResolver;
    using ZaldeVio.Framework.Microkernel.Network;

    [Export(typeof(IHttpMediaDb))]
    [Export(typeof(IResolverProvider))]
    [Export(typeof(IMicrokernelExtension))]
    public class HttpMediaDb : MarshalByRefObject, IHttpMediaDb, IMicrokernelExtension, IResolverProvider, IDisposable
    {
        /// <summary>
        /// Query parameter holding a media tag; GetUniqueMediaUrl writes it and
        /// ProcessHttpRequestAsync reads it to pick a cache policy.
        /// </summary>
        private const string VersionQueryParameter = "v";
        private const string VersionQueryString = "?v=";
        private const string NoCache = "no-store, must-revalidate, no-cache";
        /// <summary>
        /// Used when no version is given, so clients recheck an unversioned URL after 60 seconds.
        /// </summary>
        private const string MinuteCache = "public, must-revalidate, max-age=60";
        /// <summary>
        /// Used only when the query version equals the current tag, since that URL's content is
        /// fixed; 31536000 seconds is one year.
        /// </summary>
        private const string InfinityCache = "public, max-age=31536000, max-stale=31536000";
        private readonly Lazy<string> _lazyMediaDbServerPath;
        private readonly Lazy<HttpServer> _lazyMediaDbServer;

        public HttpMediaDb()
        {
            this.Logger = EmptyLogger.Instance;
            // Both values are lazy because they read NetworkSettings, which is imported after
            // construction; neither may be read before imports are set.
            this._lazyMediaDbServer = new Lazy<HttpServer>(GetMediaDbServer);
            this._lazyMediaDbServerPath = new Lazy<string>(GetMediaDbServerPath);
        }

        public string Path
        {
            get
            {
                return this._lazyMediaDbServerPath.Value;
            }
        }

        [Import]
        internal ILogger Logger { get; set; }

        [Import]
        internal IMediaDb MediaDb { get; set; }

        [Import]
        internal INetworkSettings NetworkSettings { get; set; }

        private HttpServer Server
        {
            get
            {
                return this._lazyMediaDbServer.Value;
            }
        }

        public override object InitializeLifetimeService()
        {
            // Note: work arround incase this class is marshalled across app domains
            // returning NULL will set the lease to infinity untill the app domain unloads
            // this is OK because this is an intrernal class in a DLL, which is unloaded with the app domain.
            return null;
        }

        public void OnMicrokernelStarting()
        {
            this.Server.Start();
        }

        public void OnMicrokernelStopping()
        {
            this.Dispose();
        }

        /// <summary>
        /// Returns this instance only when T is exactly IHttpMediaDb; any other type, including
        /// other interfaces this class implements, gets null.
        /// </summary>
        public T Resolve<T>(Guid pluginId, string key = null) where T : class
        {
            if (typeof(T) != typeof(IHttpMediaDb))
            {
                return null;
            }

            return this as T;
        }

        public Uri GetMediaUrl(string mediaName, string locale)
        {
            return string.IsNullOrWhiteSpace(mediaName)
                       ? null
                       : this.GetMediaUri(mediaName, locale);
        }

        /// <summary>
        /// Returns null for a blank name or when the database has no tag, so callers get a URL only
        /// for media that currently exists. A non-empty tag is appended as a version query so the
        /// URL changes whenever the media does.
        /// </summary>
        public Uri GetUniqueMediaUrl(string mediaName, string locale)
        {
            if (string.IsNullOrWhiteSpace(mediaName))
            {
                return null;
            }

            var tag = this.MediaDb.ReadTag(mediaName, locale);
            return string.IsNullOrWhiteSpace(tag)
                       ? null
                       : this.GetMediaUri(mediaName, locale, VersionQueryString + tag);
        }

        public void Dispose()
        {
            this.Server.Dispose();
        }

        /// <summary>
        /// With an HttpPrefix of "app" this gives "/app/mediadb/", which both the server's base URI
        /// and every generated URL start with.
        /// </summary>
        private string GetMediaDbServerPath()
        {
            return "/{0}/mediadb/".Fmt(this.NetworkSettings.HttpPrefix);
        }

        private HttpServer GetMediaDbServer()
        {
            var baseUri = new HttpServerUri(this.NetworkSettings.HttpPort, this.Path);
            return new HttpServer(baseUri, this.HandleHttpRequestAsync, this.Logger);
        }

        /// <summary>
        /// Example: name "logo.png", locale "en" and appendix "?v=abc" give
        /// "/app/mediadb/en/logo.png?v=abc"; a blank locale drops the "en/" segment.
        /// </summary>
        private Uri GetMediaUri(string mediaName, string locale, string appendix = null)
        {
            var builder = new StringBuilder(this.Path);
            if (!string.IsNullOrWhiteSpace(locale))
            {
                builder.Append(locale).Append('/');
            }

            builder.Append(mediaName);

            if (!string.IsNullOrWhiteSpace(appendix))
            {
                builder.Append(appendix);
            }

            return new Uri(builder.ToString(), UriKind.Relative);
        }

        /// <summary>
        /// The inner catch turns any failure into 404 and logs it unless the failure was an
        /// ObjectDisposedException. The finally step closes the response whether or not processing
        /// succeeded.
        /// </summary>
        private async Task HandleHttpRequestAsync(HttpListenerContext ctx)
        {
            try
            {
                try
                {
                    // The status is assigned only after ProcessHttpRequestAsync returns.
                    ctx.Response.StatusCode = (int)await this.ProcessHttpRequestAsync(ctx);
                }
                catch (Exception e)
                {
                    Utils.IgnoreErrors<HttpListenerContext>(context =>
                    {
                        context.Response.StatusCode = (int)HttpStatusCode.NotFound;
                        if (e is ObjectDisposedException == false)
                        {
                            this.Logger.WriteDebug("Error processing http request on HTTP Media DB.", e);
                        }
                    }, ctx);
                }
            }
            finally
            {
                Utils.IgnoreErrors(ctx.Response.Close);
            }
        }

        private async Task<HttpStatusCode> ProcessHttpRequestAsync(HttpListenerContext ctx)
        {
            var request = HttpMediaDbRequestInfo.FromRequest(ctx.Request);
            if (string.IsNullOrWhiteSpace(request.MediaName))
            {
                return HttpStatusCode.BadRequest;
            }

            // The tag is checked before the media is opened, so 404 and 304 answers never read the
            // media stream.
            var serverTag = this.MediaDb.ReadTag(request.MediaName, request.Locale);
            if (string.IsNullOrWhiteSpace(serverTag))
            {
                return HttpStatusCode.NotFound;
            }

            // The client's cached copy is still current, so a body-less 304 is returned.
            if (ctx.Request.HasMatchingTag(serverTag))
            {
                return HttpStatusCode.NotModified;
            }

            // The media is disposed when this block ends, after the stream has been written or the
            // redirect set.
            using (var media = this.MediaDb.ReadMedia(request.MediaName, request.Locale))
            {
                if (media == null)
                {
                    return HttpStatusCode.NotFound;
                }

                string queryTag = ctx.Request.QueryString[VersionQueryParameter];

                // Without a version in the query, the media is served with its tag and a
                // one-minute cache.
                if (string.IsNullOrWhiteSpace(queryTag))
                {
                    await ctx.Response.WithEntityTag(serverTag)
                                      .WithCache(MinuteCache)
                                      .WriteAsync(media.MediaStream, media.MimeType, media.Size);

                    return HttpStatusCode.OK;
                }

                // The tags are compared case-insensitively; a match means the versioned URL is
                // current and may be cached for a long time.
                if (string.Equals(queryTag, serverTag, StringComparison.InvariantCultureIgnoreCase))
                {
                    await ctx.Response.WithEntityTag(serverTag)
                                      .WithCache(InfinityCache)
                                      .WriteAsync(media.MediaStream, media.MimeType, media.Size);

                    return HttpStatusCode.OK;
                }

                // Stale version: for example, "?v=old" with a server tag of "new" redirects to the
                // same URL with "?v=new". Other query parameters are kept, and the redirect itself
                // is marked no-cache so the next change is seen.
                var uriBuilder = new UriBuilder(ctx.Request.Url);
                var query = HttpUtility.ParseQueryString(uriBuilder.Query);
                query[VersionQueryParameter] = serverTag;
                uriBuilder.Query = query.ToString();

                ctx.Response.WithCache(NoCache).Redirect(uriBuilder.Uri.ToString());
                
                return HttpStatusCode.Found;
            }
        }

        private struct HttpMediaDbRequestInfo
        {
            private HttpMediaDbRequestInfo(string locale, string mediaName) : this()
            {
                this.Locale = locale;
                this.MediaName = mediaName;
            }

            public string Locale { get; private set; }

            public string MediaName { get; private set; }

            /// <summary>
            /// A path with three segments has no locale, so the third segment is the media name and
            /// the locale is empty. With four segments, the third is the locale and the fourth is
            /// the name. Any other count returns the default value, whose null MediaName makes the
            /// caller answer 400.
            /// </summary>
            public static HttpMediaDbRequestInfo FromRequest(HttpListenerRequest request)
            {
                var segments = request.GetSegments();
                if (segments.Length == 3)
                {
                    // without locale
                    return new HttpMediaDbRequestInfo(String.Empty, segments[2]);
                }

                if (segments.Length == 4)
                {
                    // with locale
                    return new HttpMediaDbRequestInfo(segments[2], segments[3]);
                }

                return default(HttpMediaDbRequestInfo);
            }
        }
    }
}
