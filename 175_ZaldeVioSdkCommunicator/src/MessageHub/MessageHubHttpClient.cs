/*
 * Receives events from a server over HTTP long polling. Subscribe posts the subscription as JSON,
 * keeps the session id the server returns and the caller's handler, then starts a background
 * thread that keeps sending GET requests for that session and passes each event's data to the
 * handler in order. The session id field is the signal shared between threads: Unsubscribe clears
 * it and aborts the pending request, and the listener thread exits once the id it started with no
 * longer matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZaldeVio.Sdk.Communicator.MessageHub
{
    public class MessageHubHttpClient : IMessageHubClient
    {
        /// <summary>
        /// UTF-8 without a byte order mark, used for request bodies and responses alike.
        /// </summary>
        private static readonly Encoding Encoding = new UTF8Encoding(false);
        private readonly Uri _baseUri;

        private string _currentSessionId;
        private Action<string> _currentHandler;
        private HttpWebRequest _currentListenRequest;
        /// <summary>
        /// Id of the last delivered event, sent back as Last-Event-ID so the server can resume
        /// after it; null sends no header.
        /// </summary>
        private long? _lastEventId;
        private Thread _listenerThread;

        #region Constructors

        public MessageHubHttpClient() : this(new MessageHubHttpClientOptions())
        { }

        public MessageHubHttpClient(MessageHubHttpClientOptions options)
        {
            if (options == null)
                throw new ArgumentNullException(nameof(options));

            _baseUri = options.BaseUri.Append("/messagehub/lp/");
        }
        #endregion

        #region  Interface members (for method params type generalization)

        public void Dispose()
        {
            Unsubscribe();
        }

        public event EventHandler<ErrorOccurredEventArgs> ErrorOccurred;
        public event EventHandler<ErrorOccurredEventArgs> Disconnected;

        public void Subscribe(SubscriptionData subscriptionData, Action<string> handler)
        {
            var subscriptionUri = _baseUri.Append("subscribe");

            var jsonRaw = JsonConvert.SerializeObject(subscriptionData,
                Formatting.None);
            var bodyRaw = Encoding.GetBytes(jsonRaw);

            var responseRaw = HttpPost(subscriptionUri, bodyRaw);

            var responseJson = JObject.Parse(Encoding.GetString(responseRaw));
            // A response without SessionId throws here, so no listener thread is started.
            _currentSessionId = responseJson["SessionId"].ToString();
            _currentHandler = handler;

            // Each call starts a new thread; a thread from an earlier subscription stops once it
            // sees a different session id.
            StartListening();
        }

        private void StartListening()
        {
            _listenerThread = new Thread(ListenerThread)
            {
                Name = "NP# HTTP MessageHub Listener"
            };
            _listenerThread.Start();
        }

        private void ListenerThread()
        {
            // Captures the session this thread serves, so a later Subscribe or Unsubscribe ends
            // the loop.
            var sessionId = _currentSessionId;

            while (_currentSessionId != null && _currentSessionId == sessionId)
            {
                try
                {
                    ListenOnce();
                }
                catch (Exception ex)
                {
                    var webEx = ex as WebException;
                    // Every failure is reported, but only a WebException for the still-current
                    // session stops the loop; other exceptions just retry with a new request.
                    ErrorOccurred?.Invoke(this, new ErrorOccurredEventArgs { Action = "Listen", Exception = ex });

                    // A request aborted by Unsubscribe also throws a WebException, but by then the
                    // session id is null, so no second unsubscribe or Disconnected follows.
                    if (webEx != null && _currentSessionId == sessionId)
                    {
                        Unsubscribe();
                        Disconnected?.Invoke(this, new ErrorOccurredEventArgs { Action = "Listen", Exception = webEx });
                        break;
                    }
                }
            }
        }

        private void ListenOnce()
        {
            var sessionId = _currentSessionId;
            var listenUri = _baseUri.Append("listen", sessionId);
            var request = (HttpWebRequest) WebRequest.Create(listenUri);
            request.Method = "GET";
            request.Date = DateTime.Now;
            request.UserAgent = "NP# MessageHub HTTP Client";
            request.KeepAlive = true; 
            // Stored so Unsubscribe can abort this blocking request.
            _currentListenRequest = request;

            if (_lastEventId.HasValue)
            { 
                request.Headers.Add("Last-Event-ID", _lastEventId.Value.ToString()); 
            }

            // Blocks until the server answers; non-success status codes surface as WebException.
            var responseRaw = ReadHttpResponse(request);

            if (_currentSessionId != sessionId)
                return; // skip dead requests

            var events = JsonConvert.DeserializeObject<MessageHubHttpEvent[]>(Encoding.GetString(responseRaw));

            foreach (var evt in events)
            {
                // An outofsync event or one without data ends the session, and any events after it
                // in the same batch are dropped.
                if (StringComparer.InvariantCultureIgnoreCase.Equals("outofsync", evt.EventName) || evt.EventData == null)
                { 
                    Unsubscribe();
                    Disconnected?.Invoke(this, new ErrorOccurredEventArgs{Action = "OutOfSync"});
                    return; 
                }
                // Recorded before the handler runs; a null event id clears it, so the next request
                // omits the header.
                _lastEventId = evt.EventId;
                // Runs on the listener thread; an exception from the handler is reported through
                // ErrorOccurred and listening continues.
                _currentHandler(evt.EventData);
            }
        }

        private static byte[] HttpPost(Uri uri, byte[] bodyRaw)
        {
            var request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = "POST";
            request.ContentLength = bodyRaw.Length;
            request.ContentType = "application/json";
            request.Date = DateTime.Now;
            request.UserAgent = "NP# MessageHub HTTP Client";
            request.KeepAlive = true; 

            using (var stream = request.GetRequestStream())
            {
                stream.Write(bodyRaw, 0, bodyRaw.Length);
                stream.Flush();
            }

            return ReadHttpResponse(request);
        }

        private static byte[] ReadHttpResponse(HttpWebRequest request)
        {
            var responseRaw = new MemoryStream() { Position = 0 };
            using (var response = (HttpWebResponse) request.GetResponse())
            using (var stream = response.GetResponseStream())
            {
                stream?.CopyTo(responseRaw);
            }
            return responseRaw.ToArray();
        }

        public void Unsubscribe()
        {
            // The fields are cleared before any network call so the listener thread sees the
            // session as ended as early as possible.
            var sessionId = _currentSessionId;
            _currentSessionId = null;
            _currentHandler = null;
            _lastEventId = null;
            var listenRequest = _currentListenRequest;
            _currentListenRequest = null;
            // Aborting makes the listener's blocked GetResponse throw, which is what wakes that
            // thread.
            listenRequest?.Abort();
            // Nothing is posted when there is no session, so a second Unsubscribe or a Dispose
            // after it sends no request.
            if (sessionId != null)
            {
                var unsubscribeUri = _baseUri.Append("unsubscribe", sessionId);
                try
                {
                    HttpPost(unsubscribeUri, new byte[] { });
                }
                catch (Exception ex)
                {
                    // Failures to notify the server are reported, not thrown, so Dispose does not
                    // throw for them.
                    ErrorOccurred?.Invoke(this, new ErrorOccurredEventArgs{Action = "Unsubscribe", Exception = ex});
                }
            }
        }

        #endregion
    }

    public class MessageHubHttpClientOptions
    {
        public MessageHubHttpClientOptions(string scheme = "http", string host = "127.0.0.1", int portNumber = 8123,
            string httpPrefix = "/zaldevio")
        {
            BaseUri = new UriBuilder(scheme, host, portNumber, httpPrefix).Uri;
        }

        public Uri BaseUri { get; private set; }
    }
}
