using System;
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Web.Http;

using ZaldeVio.Contracts.Printer;
using ZaldeVio.Contracts.Printer.Models;
using ZaldeVio.Framework.WebHost;

using Newtonsoft.Json.Linq;

namespace ZaldeVio.Plugin.Printer.Controllers
{
    /// <summary>
    /// Print text controller.
    /// </summary>
    public class PrintTextController : WebHostController
    {
        /// <summary>
        /// Gets or sets the printer.
        /// </summary>
        [Import]
        public IPrinter Printer { get; set; }

        /// <summary>
        /// HTTP POST.
        /// </summary>
        /// <param name="wrapper">The printer parameter wrapper.</param>
        /// <returns>HTTP response message containing printer status or error.</returns>
        [HttpPost]
        public HttpResponseMessage Post(PrinterParameterWrapper wrapper)
        {
            try
            {
                // The text passes through unchanged, so tags in it are honoured; blank text can
                // fail argument checks and comes back as a 500.
                var result = Printer.PrintText(wrapper.TextData);
                return Request.CreateResponse(HttpStatusCode.OK, JObject.FromObject(result));
            }
            catch (Exception e)
            {
                // Every failure maps to 500 with only the exception message.
                return Request.CreateErrorResponse(HttpStatusCode.InternalServerError, e.Message);
            }
        }
    }
}
