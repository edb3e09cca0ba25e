/*
 * Writes an HTTP request line, and optionally the body, to a trace when tracing is enabled. The
 * typed and JObject overloads pass a body accessor to the core overload, so the body is turned
 * into text only after the enabled check passes.
 */
using System;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Tracing;

namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Extensions
{
    public static class TraceExtensions
    {
        public static void TraceRequest<T>(this ITrace trace, string requestUri, HttpMethod httpMethod, T requestBody)
        {
            TraceRequest(trace, requestUri, httpMethod, () => requestBody.ToIndentedJsonString());
        }

        public static void TraceRequest(this ITrace trace, string requestUri, HttpMethod httpMethod, JObject requestBody)
        {
            TraceRequest(trace, requestUri, httpMethod, () => requestBody.ToString());
        }

        public static void TraceRequest(this ITrace trace, string requestUri, HttpMethod httpMethod, Func<string> requestBodyAccessor = null)
        {
            if (!trace.IsEnabled)
            {
                return;
            }

            // The method name plus "ting" forms the text, e.g. HttpMethod.Post with "/redeem"
            // gives "POSTting '/redeem'.".
            var stringBuilder = new StringBuilder("{0}ting '{1}'.".Fmt(httpMethod, requestUri));

            if (requestBodyAccessor != null)
            {
                string requestBody = requestBodyAccessor.Invoke();

                // A null or blank body adds nothing, leaving only the request line.
                if (requestBody.IsNotNullOrWhiteSpace())
                {
                    stringBuilder.Append("\nRequest Body: {0}".Fmt(requestBody));
                }
            }

            trace.Write(stringBuilder.ToString());
        }
    }
}
