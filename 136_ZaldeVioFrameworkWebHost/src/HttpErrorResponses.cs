using System.Collections.Generic;
using System.Web.Http;

namespace System.Web.Http
{
    /// <summary>
    /// Stands in for Web API 2's HttpError, which the Web API 1 that Mono ships (and this host runs on) lacks:
    /// the error body of a response, written as {"Message": ...}.
    /// </summary>
    public class HttpError : Dictionary<string, object>
    {
        public HttpError(string message)
            : base(StringComparer.OrdinalIgnoreCase)
        {
            this["Message"] = message;
        }

        public HttpError(Exception exception)
            : this("An error has occurred.")
        {
            this["ExceptionMessage"] = exception.Message;
            this["ExceptionType"] = exception.GetType().FullName;
        }
    }
}

namespace System.Net.Http
{
    /// <summary>
    /// Web API 2's CreateErrorResponse overloads, which the Web API 1 that Mono ships lacks.
    /// </summary>
    public static class HttpRequestMessageErrorExtensions
    {
        public static HttpResponseMessage CreateErrorResponse(this HttpRequestMessage request, HttpStatusCode statusCode, string message)
        {
            return request.CreateErrorResponse(statusCode, new HttpError(message));
        }

        public static HttpResponseMessage CreateErrorResponse(this HttpRequestMessage request, HttpStatusCode statusCode, Exception exception)
        {
            return request.CreateErrorResponse(statusCode, new HttpError(exception));
        }

        public static HttpResponseMessage CreateErrorResponse(this HttpRequestMessage request, HttpStatusCode statusCode, HttpError error)
        {
            return request.CreateResponse(statusCode, error);
        }
    }
}
