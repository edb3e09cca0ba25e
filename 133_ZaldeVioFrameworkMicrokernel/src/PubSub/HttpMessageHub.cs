/*
 * Runs an HTTP server under "/{HttpPrefix}/messagehub/" as a MEF-exported microkernel extension
 * and routes each request it receives. A request ending in "publish" has its body handed to the
 * message hub service. Any other request goes to the imported API whose name matches a path
 * segment. Exceptions are turned into HTTP status codes, and a counter tracks requests in flight.
 * OnMicrokernelStarting needs the imports already satisfied, and stopping disposes the APIs and
 * the server.
 */
using System;
using ZaldeVio.Lib.Common;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.Network;

using Microsoft.Practices.EnterpriseLibrary.Common.Utility;

using Newtonsoft.Json;

using JetBrains.Annotations;

namespace ZaldeVio.Framework.Microkernel.PubSub
{
    [Export(typeof(IMicrokernelExtension))]
    public class HttpMessageHub : IMicrokernelExtension, IDisposable
    {
        /// <summary>
        /// Changed only through Interlocked, since requests run concurrently, and reset to zero by
        /// Dispose.
        /// </summary>
        private int _activeConnectionsCount = 0;
        private HttpServer _server = null;

        private const string PublishActionString = "publish";

        [Import]
        internal IMessageHubService MessageHub { get; set; }

        [Import]
        internal INetworkSettings NetworkSettings { get; set; }

        [ImportMany]
        internal IHttpMessageHubApi[] HttpMessageHubApis { get; set; }

        internal int ActiveConnectionsCount
        {
            get
            {
                return _activeConnectionsCount;
            }
        }

        /// <summary>
        /// Callback given to HttpServer for every incoming request.
        /// </summary>
        private async Task ProcessContextAsync(HttpListenerContext ctx)
        {
            Interlocked.Increment(ref _activeConnectionsCount);

            try
            {
                await HandleHttpRequestAsync(ctx);
                ctx.Response.StatusCode = 200;
            }
            catch (Exception e)
            {
                Utils.IgnoreErrors(() =>
                    {
                        // Logging is skipped once the server has been cleared by Dispose, or for
                        // ObjectDisposedException, so shutdown noise is not logged.
                        if (_server != null && !(e is ObjectDisposedException))
                        {
                            _log.WriteDebug("Error processing http request on HTTP Message Hub", e);
                        }

                        // The status defaults to 500 and is then narrowed: 400 for malformed
                        // input, 405 for a wrong method, 409 for an unknown subscription session,
                        // and 404 for an unknown API or bad path.
                        ctx.Response.StatusCode = 500;

                        if (e is InvalidDataException || e is ArgumentException ||
                            e is JsonReaderException || e is JsonSerializationException)
                        {
                            ctx.Response.StatusCode = 400;
                        }
                        else if (e is HttpMethodNotAllowedException)
                        {
                            ctx.Response.StatusCode = 405;
                        }
                        else if (e is HttpSubscriptionSessionNotFoundException)
                        {
                            ctx.Response.StatusCode = 409;
                        }
                        else if (e is MissingMethodException || e is MissingHttpMessageHubApiException || e is UriFormatException)
                        {
                            ctx.Response.StatusCode = 404;
                        }
                    });
            }
            finally
            {
                // Runs on success and on failure, so the response is always closed and the counter
                // always comes back down.
                if (ctx != null)
                {
                    ctx.Response.Close();
                }

                Interlocked.Decrement(ref _activeConnectionsCount);
            }
        }

        private async Task HandleHttpRequestAsync(HttpListenerContext ctx)
        {
            ctx.Response.Headers.Add(HttpResponseHeader.CacheControl, "private, max-age=0, no-cache");
            ctx.Response.Headers.Add(HttpResponseHeader.Expires, "Thu, 01 Dec 1983 20:00:00 GMT");
            ctx.Response.KeepAlive = ctx.Request.KeepAlive; // Surprisingly enough, this is required to handle Keep-Alive correctly.
            string[] parameters = ctx.Request.GetSegments();

            // Two segments means only the hub prefix was hit. Three segments ending in "publish"
            // (any case) publish. Otherwise at least four are needed, and the third one (index 2)
            // names the API.
            if (parameters.Length == 2)
            {
                // No service was requested, ignore this request.
                return;
            }

            if (parameters.Length == 3 && string.Equals(parameters.Last(), PublishActionString, StringComparison.InvariantCultureIgnoreCase))
            {
                await HandlePublishAsync(ctx);
            }
            else
            {
                if (parameters.Length < 4)
                {
                    throw new UriFormatException("Received an invalid Message Hub HTTP request (too short): {0}".Fmt(ctx.Request.RawUrl));
                }

                string requestedApiName = parameters[2];

                // Names are compared case-insensitively; if two APIs share a name, the first one
                // imported wins.
                IHttpMessageHubApi api = HttpMessageHubApis.FirstOrDefault(a => string.Equals(a.Name, requestedApiName, StringComparison.InvariantCultureIgnoreCase));

                if (api == null)
                {
                    throw new MissingHttpMessageHubApiException("Http Message Hub does not support {0} API.".Fmt(requestedApiName));
                }

                await api.HandleAsync(ctx);
            }
        }

        private async Task HandlePublishAsync(HttpListenerContext ctx)
        {
            // Publishing only accepts POST; any other method ends as a 405.
            if (!ctx.Request.IsMethod("POST"))
            {
                throw new HttpMethodNotAllowedException(
                    "Unacceptable HTTP Method. Expected \"POST\", but found {0}.".Fmt(ctx.Request.HttpMethod));
            }

            // The whole body is read first. Publishing is not awaited, so the response can finish
            // before the message is delivered.
            string publishedMessage = await ctx.Request.ReadPostDataAsync();
#pragma warning disable 4014
            // This is a fire & forget call, exceptions are ignored.
            MessageHub.PublishAsync(publishedMessage);
#pragma warning restore 4014
        }

        public void OnMicrokernelStarting()
        {
            // Example: an HttpPrefix of "api" gives the prefix "/api/messagehub/" on
            // NetworkSettings.HttpPort.
            string prefix = "/{0}/messagehub/".Fmt(NetworkSettings.HttpPrefix);
            HttpServerUri httpServerUri = new HttpServerUri(NetworkSettings.HttpPort, prefix);
            _server = new HttpServer(httpServerUri, ProcessContextAsync, _log);
            _server.Start();
        }

        public void OnMicrokernelStopping()
        {
            Dispose();
        }

        /// <summary>
        /// Starts as an EmptyLogger, so logging works even if no logger is imported.
        /// </summary>
        [UsedImplicitly]
        [Import]
        private ILogger _log = new EmptyLogger();

        /// <summary>
        /// Each part is null-checked and then cleared, so calling Dispose again does nothing
        /// further.
        /// </summary>
        public void Dispose()
        {
            if (HttpMessageHubApis != null)
            {
                HttpMessageHubApis.ForEach(a => a.Dispose());

                HttpMessageHubApis = null;
            }

            if (_server != null)
            {
                _server.Dispose();
                _server = null;
            }

            _activeConnectionsCount = 0;
        }
    }
}
