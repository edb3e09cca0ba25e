/*
 * Runs three HTTP listeners on the configured port once the microkernel starts, all under the
 * configured prefix. Requests under /{prefix}/services/ are resolved through ServiceManager to a
 * service endpoint, which may be narrowed by a node or logical-name filter in parentheses, and are
 * relayed there. Requests under /{prefix}/servicedetails/ get that endpoint's host, port and path
 * back as JSON. Other paths under the prefix go to a plugin's own web host on 127.0.0.1. Each
 * handler turns any exception into a 500 response, and stopping the microkernel disposes all three
 * listeners.
 */
using System;
using ZaldeVio.Lib.Common;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ZaldeVio.Framework.Logging;


namespace ZaldeVio.Framework.Microkernel.Network
{
    /// <summary>
    /// Exported through MEF as a microkernel extension; the imported properties below are filled in
    /// by composition, and OnMicrokernelStarting reads NetworkSettings from them.
    /// </summary>
    [Export(typeof(IMicrokernelExtension))]
    public class HttpServiceProxy : IMicrokernelExtension, IDisposable
    {
        public HttpServiceProxy()
        {
            // Logging works before, or without, an import replacing this logger.
            this.Logger = EmptyLogger.Instance;
        }

        [Import]  internal ILogger Logger { get; set; }
        [Import] internal IServiceManager ServiceManager { get; set; }
        [Import] internal INetworkSettings NetworkSettings { get; set; }
        [Import] internal Plugins.IPluginsManager PluginsManager { get; set; }
        /// <summary>
        /// Created in OnMicrokernelStarting and released by Dispose; they are null before start and
        /// after disposal.
        /// </summary>
        private HttpServer _reverseProxyServer;
        private HttpServer _webHostProxyServer;
        private HttpServer _serviceDetailsServer;
        private static readonly char[] UrlSeparator = new[] { '/' };
        /// <summary>
        /// These headers are not copied verbatim from a backend response: content type and length
        /// have dedicated properties, and chunking is set through SendChunked.
        /// </summary>
        private static readonly string[] ExcludedResponseHeaders = new[] { "Transfer-Encoding", "Content-Length", "Content-Type" };

        /// <summary>
        /// Matches a segment such as SystemMonitor(node:POS0001, area:FC), capturing the name (word
        /// characters and dots) and everything inside the parentheses; a plain name does not match.
        /// </summary>
        static readonly Regex ServiceWithFilterUriRegex = new Regex(
            @"^(
                (?<serviceName>[\w\.]+) # SystemMonitor
                \((?<filter>.+)\)       # (node:POS0001, area:FC)
            )$",
            RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// JSON shape returned by the servicedetails listener.
        /// </summary>
        public class ServiceDetails
        {
            public int ServicePort { get; set; }
            public string ServiceIp { get; set; }
            public string ServiceUrl { get; set; }

            /// <summary>
            /// ServiceUrl drops the path's leading slash, so a URI with port 8080 and path /svc/x
            /// gives ServicePort 8080 and ServiceUrl "svc/x".
            /// </summary>
            public static implicit operator ServiceDetails(Uri uri)
            {
                return new ServiceDetails()
                {
                    ServicePort = uri.Port, ServiceIp = uri.Host, ServiceUrl = uri.AbsolutePath.Substring(1)
                };
            }
        }

        public void OnMicrokernelStarting()
        {
            var httpPort = this.NetworkSettings.HttpPort;
            var httpPrefix = this.NetworkSettings.HttpPrefix;
            // With prefix "api" the two paths are /api/services/ and /api/servicedetails/.
            var serviceUrlSubPath = "/{0}/services/".Fmt(httpPrefix);
            var serviceDetailsUrlSubPath = "/{0}/servicedetails/".Fmt(httpPrefix);
            
            var serviceUri = new HttpServerUri(httpPort, serviceUrlSubPath);
            var serviceDetailsUri = new HttpServerUri(httpPort, serviceDetailsUrlSubPath);
            // Each handler must close the response itself, including on its error paths.
            _reverseProxyServer = new HttpServer(serviceUri, ProcessReverseProxyRequestAsync, this.Logger);
            _reverseProxyServer.Start();

            _serviceDetailsServer = new HttpServer(serviceDetailsUri, ProcessServiceDetailsRequestAsync, this.Logger);
            _serviceDetailsServer.Start();

            // Under Mono the plugins' web hosts listen on ports of their own (see WebHostPort):
            // the rest of /{prefix}/ is forwarded to the one whose path it falls under.
            _webHostProxyServer = new HttpServer(new HttpServerUri(httpPort, httpPrefix), ProcessWebHostRequestAsync, this.Logger);
            _webHostProxyServer.Start();
        }

        private async Task ProcessWebHostRequestAsync(HttpListenerContext ctx)
        {
            try
            {
                // A slash is appended so that a request for exactly /app matches a web host path
                // /app/, while /application does not.
                var path = ctx.Request.Url.AbsolutePath + "/";
                // The first plugin whose web host path prefixes the request wins, and matching
                // ignores case.
                var plugin = PluginsManager.PluginInstances.FirstOrDefault(p => p.WebHostPort != 0 && p.WebHostPath != null &&
                                                                               path.StartsWith(p.WebHostPath.TrimEnd('/') + "/", StringComparison.OrdinalIgnoreCase));
                if (plugin == null)
                {
                    ctx.Response.StatusCode = 404;
                    ctx.Response.Close();
                    return;
                }

                // Only host and port are replaced, so path and query are kept; toService is false,
                // so the content type passes through unchanged.
                await HttpServiceProxy.ReverseProxyRequestAsync(ctx, new UriBuilder(ctx.Request.Url) { Host = "127.0.0.1", Port = plugin.WebHostPort }.Uri, false);
            }
            catch (Exception exc)
            {
                HandleHttpRequestError(ctx, exc);
            }
        }

        public void OnMicrokernelStopping()
        {
            Dispose();
        }

        public void Dispose()
        {
            // Each field is cleared as its server is released, so a second Dispose finds nulls and
            // does nothing.
            var server = _reverseProxyServer;
            _reverseProxyServer = null;
            if (server != null)
            {
                server.Dispose();
            }

            _webHostProxyServer?.Dispose();
            _webHostProxyServer = null;

            var serviceDetails = _serviceDetailsServer;
            _serviceDetailsServer = null;
            if (serviceDetails != null)
            {
                serviceDetails.Dispose();
            }
        }

        /// <summary>
        /// Strips the query, unescapes the rest and splits it into non-empty segments, so
        /// /api/services/Pos/op?x=1 gives [api, services, Pos, op]; an encoded '/' becomes a
        /// separator because unescaping comes before the split.
        /// </summary>
        private static string[] GetRequestUrlSegments(HttpListenerContext context)
        {
            var request = context.Request;
            var rawUrl = request.RawUrl;
            var queryStart = rawUrl.IndexOf('?');
            if (queryStart >= 0)
            {
                rawUrl = rawUrl.Substring(0, queryStart);
            }
            var url = Uri.UnescapeDataString(rawUrl);
            return url.Split(UrlSeparator, StringSplitOptions.RemoveEmptyEntries);
        }

        private static bool IsChunkedRequest(HttpListenerContext context)
        {
            // The comparison is case-sensitive against exactly "chunked", so a header listing
            // several encodings does not count.
            return context.Request.Headers.Get("Transfer-Encoding") == "chunked";
        }

        /// <summary>
        /// Turns "node:POS0001, area:FC" into {NODE: POS0001, AREA: FC}; keys are trimmed and
        /// upper-cased, a part without a colon maps to null, text after a second colon is dropped,
        /// and a repeated key throws from ToDictionary.
        /// </summary>
        private static IDictionary<string, string> FilterStringToDictionary(string filterString)
        {
            return filterString.Split(',')
                               .Select(a => a.Split(':'))
                               .ToDictionary(
                                   split => split[0].Trim().ToUpper(CultureInfo.InvariantCulture),
                                   split => (split.Length > 1) ? split[1].Trim() : null);
        }

        /// <summary>
        /// Without parentheses the whole segment is the service name and the filter is null; with
        /// them only the NODE and LOGICALNAME keys are read, and a missing key leaves its property
        /// null.
        /// </summary>
        private static void GetServiceAndFilter(string serviceFromUri, out string serviceName, out ServiceRoutingFilter filter)
        {
            var match = ServiceWithFilterUriRegex.Match(serviceFromUri);
            if (match.Success)
            {
                filter = new ServiceRoutingFilter();
                serviceName = match.Groups["serviceName"].Value;
                IDictionary<string, string> dict = FilterStringToDictionary(match.Groups["filter"].Value);
                string node;
                dict.TryGetValue("NODE", out node);
                string serviceLogicalName;
                dict.TryGetValue("LOGICALNAME", out serviceLogicalName);

                filter.NodeName = node;
                filter.ServiceLogicalName = serviceLogicalName;
            }
            else
            {
                serviceName = serviceFromUri;
                filter = null;
            }
        }
        
        /// <summary>
        /// Copies status, content type, the remaining headers and the body of the backend response
        /// to the client, then closes both responses.
        /// </summary>
        private static async Task SendProxyResponseAsync(HttpWebResponse proxyResponse, HttpListenerResponse response)
        {
            Stream proxyResponseStream = proxyResponse.GetResponseStream();
            try
            {
                response.StatusCode = (int) proxyResponse.StatusCode;
                response.ContentType = proxyResponse.ContentType;

                foreach (var name in proxyResponse.Headers.AllKeys.Except(ExcludedResponseHeaders, StringComparer.InvariantCultureIgnoreCase))
                {
                    response.Headers.Add(name, proxyResponse.Headers.Get(name));
                }
                // A length of -1 means the backend sent none, so no length is set.
                if (proxyResponse.ContentLength >= 0)
                {
                    response.ContentLength64 = proxyResponse.ContentLength;
                }
                if (proxyResponse.Headers.Get("Transfer-Encoding") == "chunked")
                {
                    response.SendChunked = true;
                }
                if (proxyResponseStream != null)
                {
                    await proxyResponseStream.CopyToAsync(response.OutputStream, 1400);
                }
            }
            finally
            {
                if (proxyResponseStream != null)
                {
                    proxyResponseStream.Dispose();
                }
            }

            // Reached only after a successful copy; if copying throws, the caller's error handler
            // sets 500 and closes the client response.
            response.Close();
            proxyResponse.Close();
        }
        
        /// <summary>
        /// Builds a backend request that copies the client's method, accept types, length, content
        /// type, user agent and chunking, streams the body across, then relays the answer.
        /// </summary>
        private static async Task ReverseProxyRequestAsync(HttpListenerContext ctx, Uri uri, bool toService)
        {
            var request = ctx.Request;

            var proxy = (HttpWebRequest)WebRequest.Create(uri);
            proxy.Method = request.HttpMethod;
            if (request.AcceptTypes != null)
            {
                proxy.Accept = string.Join(";", request.AcceptTypes);
            }
            // ContentLength64 is -1 when the client sent no length, so only a known length is
            // forwarded.
            if (request.ContentLength64 >= 0)
            {
                proxy.ContentLength = request.ContentLength64;
            }
            // A bodiless POST to a service (an operation without parameters, e.g. 100's Initialize or KeepAlive on "Pos") goes
            // as raw: Mono's WCF reads an empty JSON body as a message, fails outside any handler and ends the process.
            proxy.ContentType = toService && request.ContentLength64 == 0 && request.HttpMethod == "POST" ? "application/octet-stream" : request.ContentType;
            proxy.Date = DateTime.Now;
            proxy.UserAgent = request.UserAgent;
            proxy.KeepAlive = true;
            var isChunkedRequest = HttpServiceProxy.IsChunkedRequest(ctx);
            proxy.SendChunked = isChunkedRequest;
            // A request stream is opened only when a body is announced, so a zero-length request
            // that is not chunked sends nothing.
            if (request.ContentLength64 > 0 || isChunkedRequest)
            {
                var requestStream = await proxy.GetRequestStreamAsync();
                try
                {
                    await request.InputStream.CopyToAsync(requestStream);
                }
                finally
                {
                    if (requestStream != null)
                    {
                        requestStream.Dispose();
                    }
                }
            }

            HttpWebResponse proxyResponse;
            try
            {
                proxyResponse = (HttpWebResponse)await proxy.GetResponseAsync();
            }
            catch (WebException webExc)
            {
                proxyResponse = (HttpWebResponse)webExc.Response;
            }

            await HttpServiceProxy.SendProxyResponseAsync(proxyResponse, ctx.Response);
        }

        /// <summary>
        /// Removes the optional filter from the segment and asks ServiceManager for the endpoint;
        /// null means the service was not found.
        /// </summary>
        private Uri GetServiceHttpEndpoint(string service)
        {
            string serviceName;
            ServiceRoutingFilter filter;
            GetServiceAndFilter(service, out serviceName, out filter);
            return ServiceManager.GetHttpEndpoint(serviceName, filter);
        }

        /// <summary>
        /// Logs at debug level and answers 500; both steps ignore errors because the response may
        /// already be partly sent or closed.
        /// </summary>
        private void HandleHttpRequestError(HttpListenerContext ctx, Exception e)
        {
            if (ctx == null) return;
            Logger.WriteDebug("Error processing HTTP Request to '{0}' on reverse proxy. Request will be closed with '{1}' status code.".Fmt(ctx.Request.RawUrl, HttpStatusCode.InternalServerError), e);

            Utils.IgnoreErrors(() =>
            {
                ctx.Response.StatusCode = 500;
                ctx.Response.Close();
            });
        }

        /// <summary>
        /// Expects /{prefix}/services/{service}/{operation...}:
        /// /api/services/Pos(node:N1)/KeepAlive?x=1 goes to Pos's endpoint on node N1, with
        /// /KeepAlive and query x=1 added.
        /// </summary>
        private async Task HandleReverseProxyRequestAsync(HttpListenerContext ctx)
        {
            var segments = GetRequestUrlSegments(ctx);
            // Fewer than four segments means no operation follows the service name.
            if (segments.Length < 4)
            {
                this.Logger.WriteDebug("Received an invalid service HTTP request (too short): {0}".Fmt(ctx.Request.RawUrl));
                ctx.Response.StatusCode = 404;
                ctx.Response.Close();
                return;
            }

            var serviceHttpEndpoint = GetServiceHttpEndpoint(segments[2]);
            if (serviceHttpEndpoint == null)
            {
                this.Logger.WriteDebug("Received an invalid service HTTP request (plugin not found in the network): {0}".Fmt(ctx.Request.RawUrl));
                ctx.Response.StatusCode = 404;
                ctx.Response.Close();
                return;
            }

            var uriBuilder = new UriBuilder(serviceHttpEndpoint);
            // The remaining segments are joined after the endpoint's own path with a slash.
            uriBuilder.Path = uriBuilder.Path + "/" + String.Join("/", segments.Skip(3));
            var requestQuery = ctx.Request.Url.Query;
            if (!String.IsNullOrEmpty(requestQuery))
            {
                // The leading '?' is removed because the builder adds its own.
                uriBuilder.Query = requestQuery.TrimStart('?');
            }

            var uri = uriBuilder.Uri;
            await HttpServiceProxy.ReverseProxyRequestAsync(ctx, uri, true);
        }
        
        private async Task ProcessReverseProxyRequestAsync(HttpListenerContext ctx)
        {
            try
            {
                await HandleReverseProxyRequestAsync(ctx);
            }
            catch (Exception exc)
            {
                HandleHttpRequestError(ctx, exc);
            }
        }

        /// <summary>
        /// Expects /{prefix}/servicedetails/{service}, and any further segments are ignored.
        /// </summary>
        private async Task HandleServiceDetailsHttpRequestAsync(HttpListenerContext ctx)
        {
            var segments = GetRequestUrlSegments(ctx);
            if (segments.Length < 3)
            {
                this.Logger.WriteDebug("Received an invalid service HTTP request (too short): {0}".Fmt(ctx.Request.RawUrl));
                ctx.Response.StatusCode = 404;
                ctx.Response.Close();
                return;
            }

            var serviceName = segments[2];
            var serviceHttpEndpoint = GetServiceHttpEndpoint(serviceName);
            if (serviceHttpEndpoint == null)
            {
                this.Logger.WriteDebug("Service '{0}' was not found on network. Request to '{1}' will be closed.".Fmt(serviceName, ctx.Request.RawUrl));
                ctx.Response.StatusCode = 404;
                ctx.Response.Close();
                return;
            }
            ServiceDetails serviceInfo = serviceHttpEndpoint;
            // A loopback endpoint is reported with the local address the client reached, so a
            // remote caller gets an address it can use.
            if (serviceHttpEndpoint.IsLoopback && ctx.Request.LocalEndPoint != null)
            {
                serviceInfo.ServiceIp = ctx.Request.LocalEndPoint.Address.ToString();
            }
            var serviceJson = JsonConvert.SerializeObject(serviceInfo);
            var buffer = Encoding.UTF8.GetBytes(serviceJson);
            // Chunking of the reply follows the request's Transfer-Encoding.
            ctx.Response.SendChunked = IsChunkedRequest(ctx);
            ctx.Response.ContentType = "application/json";
            ctx.Response.ContentLength64 = buffer.Length;
            await ctx.Response.OutputStream.WriteAsync(buffer, 0, buffer.Length);
            ctx.Response.StatusCode = 200;
            ctx.Response.Close();
        }

        /// <summary>
        /// Any exception from the handler ends the request with 500.
        /// </summary>
        private async Task ProcessServiceDetailsRequestAsync(HttpListenerContext ctx)
        {
            try
            {
                await HandleServiceDetailsHttpRequestAsync(ctx);
            }
            catch (Exception exc)
            {
                HandleHttpRequestError(ctx, exc);
            }
        }
    }
}
