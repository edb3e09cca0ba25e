/*
 * Serves HTTP requests on one URL prefix by passing each received HttpListenerContext to a
 * caller-supplied async handler. Start opens the listener and begins a self-renewing loop. Each
 * pass waits for one context, starts the next pass while the listener is still listening, and only
 * then runs the handler, so requests are handled concurrently. A failed receive yields null and
 * ends that pass. A handler failure is logged and the response is aborted. Dispose stops and
 * closes the listener.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using ZaldeVio.Framework.Logging;
using JetBrains.Annotations;
using ZaldeVio.Lib.Common;

namespace ZaldeVio.Framework.Microkernel.Network
{
    public class HttpServer : IDisposable
    {
        private readonly ILogger _log;

        private readonly Func<HttpListenerContext, Task> _handler;

        private readonly HttpListener _listener;

        private readonly Func<IAsyncResult, HttpListenerContext> _endGetContext;

        private readonly Func<AsyncCallback, Object, IAsyncResult> _beginGetContext;

        public HttpServer([NotNull] HttpServerUri uri,
                          [NotNull] Func<HttpListenerContext, Task> handler, ILogger log)
        {
            if (uri == null)
                throw new ArgumentNullException("uri");
            if (handler == null)
                throw new ArgumentNullException("handler");

            _log = log ?? new EmptyLogger();
            _handler = handler;
            _listener = new HttpListener();
            _listener.Prefixes.Add(uri.AbsoluteUrl);
            // With this false, failures writing the response reach the handler as exceptions,
            // which the loop below catches.
            _listener.IgnoreWriteExceptions = false;
            // Built once so every receive can pass them to FromAsync.
            _endGetContext = _listener.EndGetContext;
            _beginGetContext = _listener.BeginGetContext;
        }

        public void Start()
        {
            _listener.Start();
            // Not awaited, so Start returns while the loop keeps running in the background.
            ContinuouslyListenNextRequestAsync();
        }

        private async Task<HttpListenerContext> SafelyGetNextContextAsync()
        {
            try
            {
                return await Task<HttpListenerContext>.Factory
                                                      .FromAsync(_beginGetContext, _endGetContext, null)
                                                      .ConfigureAwait(false);
            }
            catch
            {
                // For example, a receive cancelled by Stop lands here.
                return null;
            }
        }

        private async Task ContinuouslyListenNextRequestAsync()
        {
            if (_listener.IsListening)
            {
                await TaskEx.Yield();
                var context = await SafelyGetNextContextAsync()
                                   .ConfigureAwait(false);
                if (_listener.IsListening)
                {
                    // Starting the next receive before running the handler keeps a slow handler
                    // from holding up new requests.
                    ContinuouslyListenNextRequestAsync();
                }
                if (context != null)
                {
                    try
                    {
                        await _handler(context).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        _log.WriteDebug("Error handling HTTP request", ex);
                        Utils.IgnoreErrors(response => response.Abort(), context.Response);
                    }
                }
            }
        }

        public void Dispose()
        {
            Utils.IgnoreErrors(listener =>
            {
                listener.Stop();
                listener.Close();
            }, _listener);
        }
    }
}
