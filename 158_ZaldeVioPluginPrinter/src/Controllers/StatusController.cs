using System;
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Web.Http;

using ZaldeVio.Contracts.Printer;
using ZaldeVio.Framework.WebHost;

using Newtonsoft.Json.Linq;

namespace ZaldeVio.Plugin.Printer.Controllers
{
    /// <summary>
    /// Status controller.
    /// </summary>
    public class StatusController : WebHostController
    {
        /// <summary>
        /// Gets or sets the printer.
        /// </summary>
        [Import]
        public IPrinter Printer { get; set; }

        /// <summary>
        /// HTTP GET.
        /// </summary>
        /// <returns>HTTP response message containing printer status or error.</returns>
        [HttpGet]
        public HttpResponseMessage Get()
        {
            try
            {
                // Queries the driver on each request instead of returning a cached status.
                var result = Printer.GetStatus();
                return Request.CreateResponse(HttpStatusCode.OK, JObject.FromObject(result));
            }
            catch (Exception e)
            {
                // Any failure, including a driver error, is returned as a 500 with its message.
                return Request.CreateErrorResponse(HttpStatusCode.InternalServerError, e.Message);
            }
        }
    }
}
