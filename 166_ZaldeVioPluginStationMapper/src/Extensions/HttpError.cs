using System;
using System.Collections.Generic;

namespace ZaldeVio.Plugin.StationMapper.Extensions
{
    /// <summary>
    /// Stands in for Web API 2's System.Web.Http.HttpError, which the Web API 1 that Mono ships
    /// lacks: the error body of a response, written as {"Message": ...}.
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
