using System.Collections.Generic;

namespace System.Net.Http
{
    /// <summary>
    /// Web API 2's error response (a body with the message under "Message", as its HttpError), which the Web API 1
    /// that Mono ships (and 136 hosts on) lacks.
    /// </summary>
    public static class HttpRequestMessageErrorExtensions
    {
        public static HttpResponseMessage CreateErrorResponse(this HttpRequestMessage request, HttpStatusCode statusCode, string message)
        {
            return request.CreateResponse(statusCode, new Dictionary<string, string> { { "Message", message } });
        }
    }
}
