/*
 * Writes HTTP requests and replies to the trace output as WCF message inspectors, on both the
 * client side and the service side. Each hook buffers the message and swaps in a fresh copy, so
 * the pipeline can still read it. It then renders the request (destination, operation, method,
 * query, body) or the reply (status code, body) as text. The RequestData built when a request is
 * traced is returned as WCF's correlation state, so the matching reply hook can print the original
 * request beside the response. When tracing is off, no message is read or copied and the
 * correlation state is null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Text;
using System.Xml;

using ZaldeVio.Framework;

namespace ZaldeVio.Extension.Multichannel.Vallero.Behaviors
{
    /// <summary>
    /// Holds no instance state; every member it uses is static.
    /// </summary>
    public class TraceInspector : IClientMessageInspector, IDispatchMessageInspector
    {
        /// <summary>
        /// Keys under which WCF stores the HTTP request and response properties in a message's
        /// Properties; GetRequestProperty and GetResponseProperty look them up.
        /// </summary>
        internal static readonly string HttpRequest = HttpRequestMessageProperty.Name;
        internal static readonly string HttpResponse = HttpResponseMessageProperty.Name;

        internal const string BinaryElement = "Binary";
        /// <summary>
        /// Message property key checked first for the operation name, before falling back to the
        /// last path segment of the destination.
        /// </summary>
        internal const string HttpOperationName = "HttpOperationName";

        /// <summary>
        /// Trace templates: {0} takes the message text, and in the reply templates {1} takes the
        /// request from the correlation state.
        /// </summary>
        private const string SendingRequest = "Sending HTTP Request\n{0}";
        private const string ReceivedResponseUntracedRequest = "Received HTTP Response for an untraced Request\n{0}";
        private const string ReceivedResponseOriginalRequest = "Received HTTP Response\n{0}\n\nOriginal Request\n{1}";
        private const string ReceivedRequest = "Received HTTP Request\n{0}";
        private const string SendingResponseUntracedRequest = "Sending HTTP Response for an untraced Request\n{0}";
        private const string SendingResponseOriginalRequest = "Sending HTTP Response\n{0}\n\nOriginal Request\n{1}";
        private const string PropertyFormat = "{0}: {1}";
        private const string Separator = "\n";

        #region IClientMessageInspector

        public object BeforeSendRequest(ref Message request, System.ServiceModel.IClientChannel channel)
        {
            // The returned RequestData, or null when tracing is off, comes back from WCF as
            // correlationState in AfterReceiveReply.
            return TraceRequest(ref request, SendingRequest);
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
            TraceResponse(ref reply, correlationState, ReceivedResponseUntracedRequest, ReceivedResponseOriginalRequest);
        }

        #endregion

        #region IDispatchMessageInspector

        public object AfterReceiveRequest(ref Message request, System.ServiceModel.IClientChannel channel,
            System.ServiceModel.InstanceContext instanceContext)
        {
            // Service side: the returned value becomes correlationState for BeforeSendReply of the
            // same call.
            return TraceRequest(ref request, ReceivedRequest);
        }

        public void BeforeSendReply(ref Message reply, object correlationState)
        {
            TraceResponse(ref reply, correlationState, SendingResponseUntracedRequest, SendingResponseOriginalRequest);
        }

        #endregion

        #region Client

        private static RequestData TraceRequest(ref Message request, string traceTemplate)
        {
            // Returns before touching the message, so with tracing off the message is neither read
            // nor copied.
            if (!TraceHelper.Trace.IsEnabled) return null;

            // request is passed by ref because reading the body consumes it, and a buffered copy
            // replaces it.
            var requestData = GetRequestData(ref request);
            // ToString(true) adds the body to the trace when it is not blank.
            var output = traceTemplate.Fmt(requestData.ToString(true));
            TraceHelper.Trace.Write(output);
            
            return requestData;
        }

        private static void TraceResponse(ref Message response, object correlationState, string untracedRequestTemplate,
            string tracedRequestTemplate)
        {
            if (!TraceHelper.Trace.IsEnabled) return;

            // Anything other than a RequestData, including the null returned while tracing was
            // off, selects the untraced template.
            var requestData = correlationState as RequestData;
            var responseData = GetResponseData(ref response);

            var output = (requestData == null)
                ? untracedRequestTemplate.Fmt(responseData)
                : tracedRequestTemplate.Fmt(responseData, requestData);
            
            TraceHelper.Trace.Write(output);
        }

        /// <summary>
        /// Snapshot of a request for tracing; the setters are public but the getters private, so
        /// the values are read only by the formatting members below.
        /// </summary>
        internal class RequestData
        {
            public Uri Destination { private get; set; }
            public string OperationName { private get; set; }
            public string HttpMethod { private get; set; }
            public string QueryString { private get; set; }
            public string Content { private get; set; }

            private string FormattedTo
            {
                get { return PropertyFormat.Fmt("Destination", Destination); }
            }

            private string FormattedOperationName
            {
                get { return PropertyFormat.Fmt("Operation Name", OperationName); }
            }

            private string FormattedHttpMethod
            {
                get { return PropertyFormat.Fmt("HTTP Method", HttpMethod); }
            }

            private string FormattedQueryString
            {
                get { return PropertyFormat.Fmt("Query String", QueryString); }
            }

            private string FormattedContent
            {
                get { return PropertyFormat.Fmt("Content", Content); }
            }

            /// <summary>
            /// Destination, operation and method always appear; the query string appears only when
            /// it is not blank, so a URI without a query gives three lines.
            /// </summary>
            private IEnumerable<string> ToStringParts
            {
                get
                {
                    var result = new[] { FormattedTo, FormattedOperationName, FormattedHttpMethod };

                    if (!String.IsNullOrWhiteSpace(QueryString))
                        return result.Concat(new[] { FormattedQueryString });

                    return result;
                }
            }

            /// <summary>
            /// The default text leaves out the body.
            /// </summary>
            public override string ToString()
            {
                return ToString(false);
            }

            public string ToString(bool includeContent)
            {
                // A blank body is dropped even when it is asked for, so no empty Content line is
                // printed.
                includeContent = includeContent && !String.IsNullOrWhiteSpace(Content);

                var parts = includeContent ? ToStringParts.Concat(new[] { FormattedContent }) : ToStringParts;

                return String.Join(Separator, parts);
            }
        }

        private static RequestData GetRequestData(ref Message request)
        {
            var requestProperty = GetRequestProperty(request);

            // Content is set last: copying the body replaces request with a new message, and the
            // other members are read before that.
            return new RequestData
            {
                Destination = request.Headers.To,
                OperationName = GetOperationName(request),
                HttpMethod = requestProperty.Method,
                QueryString = request.Headers.To.Query,
                Content = CopyOriginalMessageAndGetBodyContent(ref request)
            };
        }

        /// <summary>
        /// Reply snapshot; like RequestData, its values can be set from outside but are read only
        /// for formatting.
        /// </summary>
        internal class ResponseData
        {
            public HttpStatusCode StatusCode { private get; set; }
            public string Content { private get; set; }

            private string FormattedStatusCode
            {
                get { return PropertyFormat.Fmt("Status Code", StatusCode); }
            }

            private string FormattedContent
            {
                get { return PropertyFormat.Fmt("Content", Content); }
            }

            private IEnumerable<string> ToStringParts
            {
                get
                {
                    var result = new[] { FormattedStatusCode };

                    // The status code line is always present; the body is added only when it is
                    // not blank.
                    if (!String.IsNullOrWhiteSpace(Content))
                        return result.Concat(new[] { FormattedContent });

                    return result;
                }
            }

            public override string ToString()
            {
                return String.Join(Separator, ToStringParts);
            }
        }
        
        /// <summary>
        /// Reads the status code from the HTTP response property, then buffers the body and
        /// replaces response with a fresh copy.
        /// </summary>
        private static ResponseData GetResponseData(ref Message response)
        {
            var responseProperty = GetResponseProperty(response);

            return new ResponseData
            {
                StatusCode = responseProperty.StatusCode,
                Content = CopyOriginalMessageAndGetBodyContent(ref response)
            };
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Prefers the HttpOperationName message property; a missing, non-string or blank value
        /// falls back to the URI.
        /// </summary>
        private static string GetOperationName(Message message)
        {
            var operationName = GetOperationNameFromProperties(message);

            if (String.IsNullOrWhiteSpace(operationName))
                return GetOperationNameFromDestination(message);

            return operationName;
        }

        private static string GetOperationNameFromProperties(Message message)
        {
            object operationName;

            if (!message.Properties.TryGetValue(HttpOperationName, out operationName))
                return String.Empty;

            // A value that is not a string yields null, which GetOperationName treats as blank.
            return operationName as string;
        }

        private static string GetOperationNameFromDestination(Message message)
        {
            var to = message.Headers.To;

            if (to == null)
                return String.Empty;

            // Last path segment: "/api/offers/select" gives "select", while a trailing slash, as
            // in "/api/offers/", gives an empty string.
            return to.LocalPath.Split('/').Last();
        }

        private static HttpRequestMessageProperty GetRequestProperty(Message message)
        {
            // Direct cast of the property stored under HttpRequest; a property of another type
            // throws InvalidCastException.
            return (HttpRequestMessageProperty)message.Properties[HttpRequest];
        }

        private static HttpResponseMessageProperty GetResponseProperty(Message message)
        {
            return (HttpResponseMessageProperty)message.Properties[HttpResponse];
        }

        /// <summary>
        /// Returns the body, written through a JSON writer, as UTF-8 text, and replaces message
        /// with a fresh copy because a Message body can be read only once.
        /// </summary>
        private static string CopyOriginalMessageAndGetBodyContent(ref Message message)
        {
            // An empty message has no body to copy, so it is left as is and an empty string is
            // returned.
            if (message.IsEmpty)
                return String.Empty;

            // Buffering consumes the original; Int32.MaxValue puts no practical cap on the
            // buffered size.
            var buffer = message.CreateBufferedCopy(Int32.MaxValue);
            // Hands the pipeline an unread message from the buffer in place of the consumed one.
            message = buffer.CreateMessage();

            using (var memoryStream = new MemoryStream())
            using (XmlDictionaryWriter writer = JsonReaderWriterFactory.CreateJsonWriter(memoryStream))
            {
                // A second copy from the same buffer is written for the trace, leaving the one
                // assigned to message unread.
                buffer.CreateMessage().WriteMessage(writer);
                // Flushes so all output reaches the stream before its bytes are taken.
                writer.Flush();

                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
        }

        #endregion
    }
}
